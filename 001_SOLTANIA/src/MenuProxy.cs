using System;
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

public class MenuProxy: PureMVC.Patterns.Proxy {

	public new const string NAME = "MenuProxy";

	//as right now .. "fileName - vo "
	private Dictionary<string , object> allMenus = new Dictionary<string, object>();
	
	public MenuProxy () : base(NAME){

	}
	
	//Lazy loading ..
	public MenuVO GetMenu (string fileName)
	{
		if(allMenus.ContainsKey(fileName))
		{
			return allMenus[fileName] as MenuVO;
		}
		
		MenuVO vo = GetVOFromFile(fileName);
		//if not read from File system .. we init an empty object to allow next time lazy loading .. jump out of system file IO block ..
		//if read fail .. we suppose it will fail again next time .. since the file will not change during live game ..
        //so the game will NOT read again.
		if(vo == null)
		{
			vo = new MenuVO();
		}
        //anyway, we init with something .. even if error .. so to prevent next time re-read the file system
        allMenus[fileName] = vo;
        return vo;
	}

	//reads the menu json from Resources ..
	private MenuVO GetVOFromFile (string fileName)
	{
		try {
            TextAsset txt = Resources.Load("Menu/" + fileName, typeof(TextAsset)) as TextAsset;
            if (txt == null)
            {
                HDebug.Log("fuck, I can not get the testAssets: " + fileName );
                return null;
            }

            MenuVO vo = JsonReader.Deserialize<MenuVO>(txt.text);
            return vo;
        }
		catch (Exception e) {
            HDebug.Log(e);
			return null;
		}
	}

}

/*
 * A coroutine fetches a bundle, through Unity's cache when caching is on, and stores its main
 * asset or a named asset of type T in Obj; the bundle is kept until Destory unloads it.
 */
using UnityEngine;
using System.Collections;

public class AssetBundleLoader {

	public Object Obj = null;
	
	private AssetBundle assetBundle;

    public IEnumerator LoadBundle<T>(string url,int version,string assetName ,string assetPath) where T : Object
    {
        // Cleared first so a failed download leaves Obj null.
        Obj = null;

        WWW download = null;

        if (Caching.enabled)
        {
            while (!Caching.ready)
            {
                yield return null;
            }

            download = WWW.LoadFromCacheOrDownload(url, version);
        }
        else
        { 
		    download = new WWW (url);
		}
		yield return download;

        if (download.error != null)
        {
            HDebug.Log("URL:" + url + ", error: " + download.error);
			download.Dispose();
            yield break;
        }

		assetBundle = download.assetBundle;

		download.Dispose();
		download=null;

		if (assetBundle != null)
        {		
			if(assetName == string.Empty||null==assetName)
			{
				Obj = assetBundle.mainAsset;
			}
			else{

			    Obj = assetBundle.Load(assetName,typeof(T));

            }

		}
	}

	public void Destory(){
		if(assetBundle != null)
		{
			// Passing true also destroys assets already loaded from the bundle, including Obj.
			assetBundle.Unload(true);
			assetBundle =null;
		}
	}

}

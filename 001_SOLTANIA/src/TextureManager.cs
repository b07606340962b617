/*
 * A lazily created singleton that turns ids and names into paths under a Resources folder and
 * loads them as Texture2D. Most methods join a fixed folder prefix and the given id, then call
 * Resources.Load. The methods ending in Path return only the string, for callers that load the
 * asset themselves. Resources.Load returns null when nothing is found at the path, and the cast
 * passes that null through, so callers must check the result.
 */
using UnityEngine;

/// <summary>
/// Texture manager. Load texture from resource folder.
/// </summary>
public class TextureManager
{	
	private static TextureManager instance;
	public TextureManager ()
	{
	}
	
	public static TextureManager Instance
	{		
		get
		{
			if(instance == null)
			{
				instance = new TextureManager();
			}
			return instance;
		}
	}
	
	public Texture2D GetCard(string cardId)
	{	
		// Each card size has its own folder, and the id is appended as is. For example, cardId
		// "1001" loads "Cards/195_293/1001".
		string path = "Cards/195_293/" + cardId;
		Texture2D texture = (Texture2D)(Resources.Load(path, typeof(Texture2D)));
		return texture;
	}

	public Texture2D GetBigCard(string cardId)
	{	
		string path = "Cards/640_960/" + cardId;
		Texture2D texture = (Texture2D)(Resources.Load(path, typeof(Texture2D)));
		return texture;
	}

	public Texture2D GetMiddleCard(string cardId)
	{	
		string path = "Cards/360_540/" + cardId;
		Texture2D texture = (Texture2D)(Resources.Load(path, typeof(Texture2D)));
		return texture;
	}
	
	public Texture2D GetSmallCard(string cardId)
	{	
		string path = "Cards/126_126/" + cardId;
		Texture2D texture = (Texture2D)(Resources.Load(path, typeof(Texture2D)));
		return texture;
	}

	public Texture2D GetTexture(string path)
	{
		Texture2D texture = (Texture2D)(Resources.Load(path, typeof(Texture2D)));
		return texture;
	}

	/// <summary>
	/// First tries the path with "_" and the app language code appended. When that load yields null
	/// it falls back to the "_en" variant. The result is still null if neither exists.
	/// </summary>
	public Texture2D GetTextureCurrLanguage(string path)
	{	
		Texture2D texture = (Texture2D)(Resources.Load(path+"_"+PlayerPrefsProxy.GetAppLanguage(), typeof(Texture2D)));
		if(texture == null)
		{
			texture = (Texture2D)(Resources.Load(path+"_en", typeof(Texture2D)));
		}
		return texture;
	}
	
	public Texture2D GetAvatar(string cardId)
	{	
		string path = "Cards/480_600/0";
		Texture2D texture = (Texture2D)(Resources.Load(path, typeof(Texture2D)));
		return texture;
	}
	
	public Texture2D GetCombo(string comboId)
	{	
		string path = "Skill/55_55/" + comboId;
		Texture2D texture = (Texture2D)(Resources.Load(path, typeof(Texture2D)));
		return texture;
	}

	public string GetComboPath(string comboId)
	{	
		string path = "Skill/55_55/" + comboId;
		return path;
	}

	public Texture2D GetItem(string itemID)
	{	
		string path = "Item/" + itemID;
		Texture2D texture = (Texture2D)(Resources.Load(path, typeof(Texture2D)));
		return texture;
	}

	public string GetItemPath(string itemID)
	{	
		string path = "Item/" + itemID;
		return path;
	}

	public Texture2D GetBG(string name)
	{	
		string path = "Bg/" + name;
		Texture2D texture = (Texture2D)(Resources.Load(path, typeof(Texture2D)));
		return texture;
	}

	/// <summary>
	/// clan is clamped to 0..3 before it indexes the four-entry table, so out-of-range values never
	/// throw. Clan -2 picks index 0 ('c') and clan 7 picks index 3 ('b'). With golden set, "g" is
	/// appended, so clan 2 gives "UI/card_border_195_293_dg".
	/// </summary>
	public Texture2D GetCardBorder_195(int clan,bool golden = false)
	{	
		char[] clanPath = new char[]{'c','c','d','b'};
		char cId = clanPath[Mathf.Min(3,Mathf.Max(0,clan))];
		string path = "UI/card_border_195_293_"+cId;
		if(golden)
		{
			path+="g";
		}
		Texture2D texture = (Texture2D)(Resources.Load(path, typeof(Texture2D)));
		return texture;
	}

	public Texture2D GetCardListBg(bool bGacha = false)
	{	
		string path = "UI/bg_cardpicker_default";
		if(bGacha)
		{
			path = "UI/bg_cardpicker_gacha";
		}

		Texture2D texture = (Texture2D)(Resources.Load(path, typeof(Texture2D)));
		return texture;
	}

	/// <summary>
	/// Any name other than "evolve" or "sell" loads the enhance image, and so does the default.
	/// </summary>
	public Texture2D GetUpgradeAd(string name = "enhance")
	{	
		string path = "UI/upgrade_ad_enhance";
		if(name == "evolve")
		{
			path = "UI/upgrade_ad_evolve";
		}
		else if(name == "sell")
		{
			path = "UI/upgrade_ad_sell";
		}
		Texture2D texture = (Texture2D)(Resources.Load(path, typeof(Texture2D)));
		return texture;
	}

	/// <summary>
	/// Returns a path only, built from the current player's clan number. For example, clan 2 gives
	/// "UI/secretary_2".
	/// </summary>
	public string GetSecretaryPath()
	{	
		int clan = PlayerInfoProxy.GetPlayerInfo().clan;
		return "UI/secretary_" + clan.ToString();
	}

	public string GetCampPathByID(string id)
	{
		return "UI/camp_" + id; 
	}

	public Texture2D GetCampTextureByID(string id)
	{
		string path = "UI/camp_" + id;
		Texture2D texture = (Texture2D)(Resources.Load(path, typeof(Texture2D)));
		return texture;
	}
	public string GetCityBgPath()
	{	
		int clan = PlayerInfoProxy.GetPlayerInfo().clan;
		clan = 1;
		return "Bg/bg_home_" + clan.ToString();
	}
	
	public Texture2D GetCityBgTexture(){
		return GetTexture(GetCityBgPath());
	}

	public string GetGachaAdsPath(string gachaID)
	{
		return "Gacha/" + gachaID;
	}

	public Texture2D GetLevelUpWing()
	{
		return (Texture2D)(Resources.Load("UI/wing", typeof(Texture2D)));
	}

	public Texture2D GetLevelUpHeadTitle()
	{
		return (Texture2D)(Resources.Load("Localization/levelup", typeof(Texture2D)));
	}

	public Texture2D GetStageComplete()
	{
		return (Texture2D)(Resources.Load("Localization/stagecompleted", typeof(Texture2D)));
	}
}

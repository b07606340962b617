/*
 * One crest style (crest shape) choice in the editor. It works like the emblem item but uses image
 * type 1 and the message name "CrestStyleItemClicked". SetContent marks premium and selected and
 * starts an asynchronous small-texture load into the SMALL_CREST pool. A click selects this item
 * and tells StyleViewManager, which broadcasts the choice back so only the matching ID keeps its
 * ring.
 */
using UnityEngine;

public class CrestStyleItem : CrestItemCommonBase
{
    public GDS_CrestStyle vo;
    public GameObject StyleViewManager;
    // Use this for initialization
    void Start()
    {
        base.Start();
        UIEventListener.Get(gameObject).onClick = OnCrestStyleItemClick;
    }
    
    // Update is called once per frame
    void Update()
    {

    }

    public void SetContent(GDS_CrestStyle _vo, bool bchoosed = false)
    {
        vo = _vo;
        SetContent(vo.IsPremium, bchoosed);
		// Image type 1 selects the style table in GetSmallResURL. The texture arrives through
		// OnLoadMainResComplete.
		AssetPool.Instance.GetAsset( GetSmallResURL ( _vo.CrestStyleID, 1), _vo.Version, OnLoadMainResComplete, AssetPoolId.SMALL_CREST);
    }

    public void OnCrestStyleItemClick(GameObject go)
    {
        BeChoosen = true;
        if (StyleViewManager != null)
        {
            StyleViewManager.SendMessage("CrestStyleItemClicked", vo);
        }
    }

    public void CrestStyleItemClicked(GDS_CrestStyle _vo)
    {
        if (vo != null)
        {
            BeChoosen = (vo.CrestStyleID == _vo.CrestStyleID);
        }
    }

    /// <summary>
    /// Searches GuildProxy.CrestStyle by ID. An unknown ID logs an error and is treated as
    /// non-premium.
    /// </summary>
    public static  bool IsPremium(int id)
    {
        foreach (GDS_CrestStyle one in GuildProxy.CrestStyle)
        {
            if (one.CrestStyleID == id)
            {
                return one.IsPremium;
            }
        }
        Debug.LogError("the item is invalid!");
        return false;
    }
}

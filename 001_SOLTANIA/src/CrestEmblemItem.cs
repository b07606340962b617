/*
 * One emblem choice in the crest editor, shown as a small texture loaded asynchronously from
 * AssetPool. A click selects it and sends "EmblemItemClick" with its entry to EmblemViewManager.
 * EmblemItemClick runs when the selection is broadcast and keeps the ring only on the emblem whose
 * ID matches.
 */
using UnityEngine;

public class CrestEmblemItem : CrestItemCommonBase
{
    public GDS_CrestEmblem vo;

    public GameObject EmblemViewManager;

    
    // Use this for initialization
    void Start()
    {
        base.Start();
        UIEventListener.Get(gameObject).onClick = OnEmblemItemClick;
    }
    
    // Update is called once per frame
    void Update()
    {
    }

    public void SetContent(GDS_CrestEmblem _vo, bool bchoosed = false)
    {
        vo = _vo;
        SetContent(vo.IsPremium, bchoosed);
		// Asks for the small emblem bundle (image type 2) at the entry's version and places it in
		// the SMALL_CREST pool. The texture arrives later through OnLoadMainResComplete.
		AssetPool.Instance.GetAsset( GetSmallResURL ( _vo.CrestEmblemID, 2), _vo.Version, OnLoadMainResComplete, AssetPoolId.SMALL_CREST);
    }

    public void OnEmblemItemClick(GameObject go)
    {
        BeChoosen = true;
        if (EmblemViewManager != null)
        {
            EmblemViewManager.SendMessage("EmblemItemClick", vo);
        }
    }

    public void EmblemItemClick(GDS_CrestEmblem _vo)
    {
        if (vo != null)
        {
            // Compares IDs, so only the matching emblem stays selected after a broadcast.
            BeChoosen = (vo.CrestEmblemID == _vo.CrestEmblemID);
        }
    }

    /// <summary>
    /// Searches GuildProxy.CrestEmblem by ID. An unknown ID logs an error and is treated as
    /// non-premium.
    /// </summary>
    public static  bool IsPremium(int id)
    {
        foreach (GDS_CrestEmblem one in GuildProxy.CrestEmblem)
        {
            if (one.CrestEmblemID == id)
            {
                return one.IsPremium;
            }
        }
        Debug.LogError("the item is invalid!");
        return false;
    }
}

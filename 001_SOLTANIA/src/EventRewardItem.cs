/*
 * Shows one reward preview: the first card as a card view, or else the first extra item as an icon
 * with a quantity label. Clicking a card reward opens the card browser and keeps the current event
 * remembered, so the event center can return to it.
 */
using UnityEngine;
using PrideRo;

public class EventRewardItem : MonoBehaviour
{
    public Card cardItem;
    public UILabel qnyLabel;
    public EXT_UITexture itemIcon;
    public OTA_UITexture OTAItemIcon;
    public delegate void CardClickEvent(DeckItemVO card);
    public event CardClickEvent cardClickHandler;
	private RewardVO rvo;

    void Start()
    {
        // Clicks are handled only when a UIClicker sits on the same object.
        if (this.gameObject.GetComponent<UIClicker>() != null)
        {
            this.gameObject.GetComponent<UIClicker>().singleClickHandler += OnCardClick;
        }
    }

    void Update()
    {
    }
    public void SetContent(RewardVO vo)
    {
		rvo = vo;
        if (vo.card != null && vo.card.Length > 0)
        {
            cardItem.SetContent(vo.card[0], null, false,false);
        }
        else if (vo.extra != null && vo.extra.Length > 0)
        {
            cardItem.gameObject.SetActive(false);
			// fixData runs before subtype and fix_icon are read below.
			vo.extra[0].fixData();
            if (ResourcePathConfig.IsOTAItem(vo.extra[0].subtype))
            {
                string path = string.Empty, assetbundle = string.Empty, tex_name = string.Empty;
                ResourcePathConfig.ItemPathConfig(1, vo.extra[0].subtype, ref path, ref assetbundle, ref tex_name);
                OTAItemIcon.gameObject.SetActive(true);
                OTAItemIcon.SetMiscRes(tex_name, false, AssetPoolId.DEFAULT);
            }
            else
            {
                itemIcon.material = null;
                itemIcon.setTexture(TextureManager.Instance.GetTexture(vo.extra[0].fix_icon), false);
            }
            qnyLabel.gameObject.SetActive(true);
            Utils.SetLabel(qnyLabel, "x" + vo.extra[0].count);
            // The quantity label is activated but drawn fully transparent.
            qnyLabel.alpha = 0;
        }
    }

    public void OnCardClick( object sender, System.EventArgs args )
    {	
		if(rvo.card!= null && rvo.card.Length > 0){
			// The flag must be set, and the active posID stored, before the module is left, so
			// that EventCenterMediator.OnModuleSwitchedOut keeps the focus and the panel selects
			// this event again later.
			EventCenterProxy.doNotClearFocusPosIdOnce = true;
			ApplicationFacade.Instance.SendNotification("set_current_active_posid_to_focus_id");
        		ApplicationFacade.Instance.SendNotification("showCardBrowser", rvo.card[0]);
			MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
		}
		
	}
}

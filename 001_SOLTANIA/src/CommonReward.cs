/*
 * Fills one reward slot with either a card or an item, showing an icon, star markers, a border, a
 * count label, a name and a description. Data comes in through SetContent or the
 * SetContentCustomly overloads, which turn a quest reward object, an OTAItemData or a
 * type/id/count triple into a QuestRewardNewVO and pass it to SetContentWithQuestRewardData. That
 * object is kept in BackupData, so Add, Remove and Refresh can change the shown count later, and a
 * count of zero redraws the slot as empty. cardInfo is set only while a card is shown, and it
 * decides whether a click opens the card browser.
 */
using UnityEngine;

public class CommonReward : CommonListItem
{
    public OTA_UITexture ota_icon;
    public EXT_UITexture icon;    
    
    public UILabel number;
    public UILabel name;
    public UILabel desc;

    public GameObject[] starts;

    /// <summary>
    /// The card shown in the slot. SetCard and the card branch of SetContentOld set it, and
    /// SetLocalItem, SetOTAItem and the item branch of SetContentOld clear it. OnClick and IsCard
    /// read it.
    /// </summary>
    DeckItemVO cardInfo;
    /// <summary>
    /// OnClick opens the card browser only when this is true and a card is shown.
    /// </summary>
    public bool openCardProfile;

    public GameObject background;

    public UISprite highlight;
    public UISprite border;
    
    /// <summary>
    /// The reward last stored by SetContentWithQuestRewardData or SetContentCustomly(object). It
    /// may be null. Number reads and writes its count, and Data exposes it.
    /// </summary>
    private QuestRewardNewVO BackupData;

    /// <summary>
    /// Fills the slot from the older reward shape. It uses the first card, or the first extra item
    /// when there are no cards. It does not touch BackupData.
    /// </summary>
    public void SetContentOld(QuestRewardVO data)
    {
        if (border != null)
            border.spriteName = BorderSpriteName.normal1;

        // Stars are hidden first, so a reused slot doesn't keep the stars of the card it showed
        // before.
        foreach (GameObject go in starts)
        {
            go.SetActive(false);
        }

        string namestr = string.Empty;
        int num = 0;

        // The scale is copied, changed by the chosen branch and written back afterwards. With
        // neither cards nor items it stays as it was.
        Vector3 iconVector = icon.transform.localScale;

		if (data.card != null && data.card.Length > 0)
		{
            cardInfo = data.card[0];
            ota_icon.SetLatestCardRes(data.card[0].imgID.ToString(), Card.CardSizeT.SIZE_126_126, AssetPoolId.CARD_126, cardInfo.IsFoil);

			// The count is the length of the card array. For example, three cards show "x3", but
			// only the first card's picture appears.
			num = data.card.Length;
            iconVector.x = iconVector.y = 126f;

			for (int i = 0; i < data.card[0].star; i++)
				starts[i].SetActive(true);
            
            namestr = DataStr.getString("card.name." + cardInfo.id);

            if(border != null)
            border.spriteName = BorderSpriteName.getSpriteByBorderType1(cardInfo.borderType);
		}
		
		else if (data.extra != null && data.extra.Length > 0)
		{
			cardInfo = null;

			// fixData runs before fix_icon and fix_name are read below.
			data.extra[0].fixData();

            // Item icons come from one of two places: OTA items go through ota_icon, and other
            // items go through the local icon texture.
            if(ResourcePathConfig.IsOTAItem(data.extra[0].subtype))
            {
                SetOTAItem(data.extra[0].fix_icon);
            }
            else{
                SetLocalItem(data.extra[0].fix_icon);
            }
			
			num = data.extra[0].count;
            iconVector.x = iconVector.y = 128f;

			namestr = data.extra[0].fix_name;
		}

        icon.transform.localScale = iconVector;

        // A count of zero or below leaves the label empty rather than showing "x0".
        number.text = num > 0 ? "x" + num.ToString() : string.Empty;
        if (name != null)
        {
            if (string.IsNullOrEmpty(namestr))
            {
                // An empty name hides the label. A non-empty name only sets the text, so it does
                // not reactivate a label that an earlier call hid.
                name.gameObject.SetActive(false);
            }
            else
            {
                name.text = namestr;
            }
        }
    }

    /// <summary>
    /// Builds a reward from a type, an id and a count. Type 2 means a card looked up by id; any
    /// other type becomes an extra item with the id as its subtype. A negative id clears the slot.
    /// If the card lookup returns null, nothing is redrawn and BackupData is left as it was.
    /// </summary>
    public void SetContentCustomly(int type, int id, int count, bool bHasNumber, bool bHasName, bool bHasBackground, bool bHasDesc)
    {
        if (border != null)
            border.spriteName = BorderSpriteName.normal1;

        if (id >= 0)
        {
            QuestRewardNewVO info = new QuestRewardNewVO();

            switch (type)
            {
            case 2:
                DeckItemVO card = GDSProxy.Instance.gds_GetDeckItemVO(id);
                if (card != null)
                {
                    info.count = count;
                    info.card = card;
                    info.card.count = count;

                    SetContentWithQuestRewardData(info, bHasNumber, bHasName, bHasBackground, bHasDesc);
                }
                break;
            default:
                info.extra = new RewardItemVO();
                info.extra.count = count;
                info.extra.type = type;
                info.extra.subtype = id;

                info.count = count;
                SetContentWithQuestRewardData(info, bHasNumber, bHasName, bHasBackground, bHasDesc);
                break;
            }
        }
        else
        {
            SetContentWithQuestRewardData(null, bHasNumber, bHasName, bHasBackground, bHasDesc);
        }
    }

    private void SetContentWithQuestRewardData(QuestRewardNewVO data, bool bHasNumber, bool bHasName, bool bHasBackground, bool bHasDesc)
    {
        // The reward is stored before anything is drawn, including null, so Number reads zero for
        // an empty slot.
        BackupData = data;

        string namestr = string.Empty;
        string descstr = string.Empty;
        int num = 0;

        foreach (GameObject go in starts)
        {
            go.SetActive(false);
        }

        // The background follows its flag even when the data is null, so an empty slot can still
        // show its frame.
        if (background != null)
            background.SetActive(bHasBackground);
        if (highlight != null)
            highlight.gameObject.SetActive(false);
        if (data != null)
        {
            num = data.count;
            icon.gameObject.SetActive(true);
            if (data.card != null)
            {
                // The foil flag is refreshed from the card definition when one is found; otherwise
                // the card keeps its own flag.
                GDS_CardVO card = GDSProxy.Instance.gds_GetCard(data.card.id) as GDS_CardVO;
                if (card != null)
                    data.card.foil = card.IsFoil;

                SetCard(data.card);
                namestr = DataStr.getString("card.name." + data.card.id);
                descstr = DataStr.getString("skill.desc." + data.card.skillId);
            }
            else if (data.extra != null)
            {
                data.extra.fixData();

                if(ResourcePathConfig.IsOTAItem(data.extra.subtype))
                {
                    SetOTAItem(data.extra.fix_icon);
                }
                else{
                    SetLocalItem(data.extra.fix_icon);
                }

                namestr = data.extra.fix_name;
                descstr = data.extra.fix_desc;
            }
        }
        else
        {
            namestr = string.Empty;
            // With no data only the icon is hidden. ota_icon and the border keep whatever they
            // showed before.
            if (icon != null)
            {
                icon.gameObject.SetActive(false);
            }
        }

        if (number != null)
        {
            // Each label's visibility follows its flag. The name and description text are written
            // even when hidden, but the count text is written only when the count is shown.
            number.gameObject.SetActive(bHasNumber);
            if (bHasNumber)
            {
                number.text = num > 0 ? "x" + num.ToString() : string.Empty;
            }
        }

        if (name != null)
        {
            name.gameObject.SetActive(bHasName);
            if (string.IsNullOrEmpty(namestr))
            {
                name.text = string.Empty;
            }
            else
            {
                name.text = namestr;
            }
        }

        if (desc != null)
        {
            desc.gameObject.SetActive(bHasDesc);
            if (string.IsNullOrEmpty(descstr))
            {
                desc.text = string.Empty;
            }
            else
            {
                desc.text = descstr;
            }
        }
    }

    /// <summary>
    /// List entry point. It uses the default flags: count and background shown, name and
    /// description hidden.
    /// </summary>
    public override void SetContent(object oData)
    {
        SetContentCustomly(oData);
    }

    /// <summary>
    /// Accepts a QuestRewardNewVO directly, or an OTAItemData routed through the type/id/count
    /// overload. Anything else, including null, clears the slot. On the OTAItemData path BackupData
    /// is first set to null here, then replaced by the object built in the other overload, unless
    /// the card lookup fails there.
    /// </summary>
    public void SetContentCustomly(object oData, bool bHasNumber = true, bool bHasName = false, bool bHasBackground = true, bool bHasDesc = false)
    {
        if (border != null)
            border.spriteName = BorderSpriteName.normal1;

        QuestRewardNewVO data = oData as QuestRewardNewVO;
        BackupData = data;
        if (data != null)
        {
            SetContentWithQuestRewardData(data, bHasNumber, bHasName, bHasBackground, bHasDesc);
        }
        else
        {
			OTAItemData item = oData as OTAItemData;
            if (item != null)
            {
				item.fixData();
                SetContentCustomly(item.typeData.type, item.typeData.subtype, item.count, bHasNumber, bHasName, bHasBackground, bHasDesc);
            }
            else
            {
                SetContentWithQuestRewardData(null, bHasNumber, bHasName, bHasBackground, bHasDesc);
            }
        }
    }

    /// <summary>
    /// Loads the 126x126 card image, turns on one star object per star and picks the border from
    /// the card's border type. The caller hides the stars beforehand.
    /// </summary>
    void SetCard(DeckItemVO cardVO)
    {
        cardInfo = cardVO;

        ota_icon.SetLatestCardRes(cardVO.imgID.ToString(), Card.CardSizeT.SIZE_126_126, AssetPoolId.CARD_126, cardInfo.IsFoil);

        for (int i = 0; i < cardVO.star; i++)
            starts[i].SetActive(true);

        if(border != null)
            border.spriteName = BorderSpriteName.getSpriteByBorderType1(cardInfo.borderType);
    }

    /// <summary>
    /// Clearing cardInfo stops a slot that showed a card earlier from still opening the card
    /// browser.
    /// </summary>
    void SetLocalItem(string iconName)
    {
        cardInfo = null;

        icon.creatNewMaterial();
        icon.setTexturePath(iconName, false);
    }

    void SetOTAItem(string iconName)
    {
        cardInfo = null;

        ota_icon.SetMiscRes(iconName, false, AssetPoolId.DEFAULT);
    }

    public void OnClick()
    {
        if (cardInfo != null && openCardProfile)
        {
            ApplicationFacade.Instance.SendNotification("showCardBrowser", cardInfo);
        }
    }

    public bool IsCard()
    {
        return cardInfo != null;
    }

    public void Highlight(bool bHighlight)
    {
        highlight.gameObject.SetActive(bHighlight);
    }

    /// <summary>
    /// Remove and Add change the stored count through Number, whose setter calls Refresh. With no
    /// stored reward they do nothing. For example, a count of 2 followed by Remove(2) gives 0, and
    /// Refresh empties the slot.
    /// </summary>
    public void Remove(int num)
    {
        Number -= num;
    }

    public void Add(int num)
    {
        Number += num;
    }

    /// <summary>
    /// True when there is no stored reward or its count is zero or below.
    /// </summary>
    public bool IsEmpty()
    {
        return Number <= 0;
    }

    private int Number
    {
        get { return (BackupData != null) ? BackupData.count : 0; }
        set
        {
            if (BackupData == null)
                return;
            
            BackupData.count = value;
            Refresh();
        }
    }

    /// <summary>
    /// At a count of zero or below, redraws the slot empty while keeping the current visibility of
    /// each label and the background, turns off the red alert and resets the border. Otherwise it
    /// updates only the count text and, for subscription boxes, turns the red alert on when param1
    /// is non-zero. Both paths use the SubscriptionRewardNotifier on this object directly.
    /// </summary>
    public void Refresh()
    {
        if (BackupData.count <= 0)
        {
            bool bHasNumberInfo = number != null && number.isVisible;
            bool bHasBackground = background != null && background.activeSelf;
            bool bHasNameInfo = name != null && name.isVisible;
            bool bHasDesc = desc != null && desc.isVisible;

            SetContentWithQuestRewardData(null, bHasNumberInfo, bHasNameInfo, bHasBackground, bHasDesc);

            this.GetComponent<SubscriptionRewardNotifier>().setRedAlert(false);

            if (border != null)
                border.spriteName = BorderSpriteName.normal1;
        }
        else
        {
            if (number.isVisible)
            {
                number.text = BackupData.count > 0 ? "x" + BackupData.count.ToString() : string.Empty;
            }

            if (BackupData != null && BackupData.extra != null && BackupData.extra.specialType == SpecialItemType.SubscriptionBox)
            {
                if (BackupData.extra.param1 == 0)
                    this.GetComponent<SubscriptionRewardNotifier>().setRedAlert(false);
                else
                    this.GetComponent<SubscriptionRewardNotifier>().setRedAlert(true);
            }
        }
    }

    public QuestRewardNewVO Data { get { return BackupData; } }

    /// <summary>
    /// Passes this slot's reward object itself to the other slot, with the description hidden. Both
    /// slots then hold the same object, so Add or Remove on one changes the count the other reads,
    /// but only the slot that changed redraws.
    /// </summary>
    public void AsignTo(ref CommonReward other, bool bHasNumber = true, bool bHasName = false, bool bHasBackground = true)
    {
        other.SetContentCustomly(BackupData, bHasNumber, bHasName, bHasBackground);
    }

    /// <summary>
    /// Does nothing if the object has no BoxCollider.
    /// </summary>
    public void SetCollisionActive(bool bActive)
    {
        BoxCollider col = this.gameObject.GetComponent<BoxCollider>() as BoxCollider;
        if (col != null)
            col.enabled = bActive;
    }
}

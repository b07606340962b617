/*
 * Fills a character dialogue from a TalkVO. It shows a portrait and name chosen by speaker type,
 * the typed message, and up to four reward slots, taken first from card rewards and then from item
 * rewards. The layout closes up when there are no rewards, the background is resized to fit, and
 * an opening animation and sound start. The OK button notifies eventHandler.
 */
using UnityEngine;
using System;

public class NpcDialogView : MonoBehaviour
{
    public Action<bool> eventHandler;

    public Card cardIcon;

	public OTA_UITexture cardHeadIcon;
	public OTA_UITexture npcHeadIcon;

	public UILabel msgTile;
	public EXT_PrintWriter msgContent;

	public GameObject rewardRoot;

	public EXT_UITexture[] itemIcon;
	public UILabel[] itemCount;
	public GameObject dynamicBG;
	public GameObject content;

	public GameObject upPart;
	public GameObject downPart;

	public UIPanel panelAnim;
	public GameObject leftScroll;
	public GameObject rightScroll;

    private bool bPlaying = false;
    private Bounds bound;
	private float scale = 0.0f;
    private float animSpeed = 0.12f;

	void Awake()
	{
	}

	/// <summary>
	/// scale eases toward 1 by 12% of the remaining gap each fixed step (0, 0.12, 0.2256, ...), and
	/// bPlaying clears once scale passes 0.99.
	/// </summary>
	void FixedUpdate()
	{
		if (scale > 0.99f)
		{
			bPlaying = false;
		}
		scale += ((1.0f - scale) * animSpeed);
	}

	void Update()
	{
	}

	private void StartScrollOut()
	{
        bPlaying = true;
        bound = NGUIMath.CalculateRelativeWidgetBounds(panelAnim.transform);
		// Resetting scale to zero restarts the easing in FixedUpdate.
		scale = 0.0f;

        SoundHelper.PlaySFX("UI/ScrollOpen");
	}

	public void SetContent(TalkVO talk)
	{
		cardHeadIcon.gameObject.SetActive (false);
		npcHeadIcon.gameObject.SetActive (false);

		// Speaker types other than card, boss and npc leave both portraits hidden and the title
		// unchanged.
		switch (talk.who.type)
		{
			case "card" :
				cardHeadIcon.gameObject.SetActive (true);
				cardIcon.setSmallCardId(talk.who.imgID,false);
				msgTile.text = DataStr.getString ("card.name." + talk.who.id);
				break;
			case "boss" :
				cardHeadIcon.gameObject.SetActive (true);
				cardIcon.setSmallCardId(talk.who.imgID,false);
				msgTile.text = DataStr.getString ("boss.name." + talk.who.id);
				break;
			case "npc" :
				npcHeadIcon.gameObject.SetActive (true);

                // NPC portraits are downloaded by image id with resource category "3".
                int version = GDSProxy.Instance.GetOTAResVersion(talk.who.imgID.ToString(), "3");
                npcHeadIcon.SetNpcRes(talk.who.imgID.ToString(), version);
				msgTile.text = DataStr.getString ("npc.name." + talk.who.id);
				break;
		}

		msgContent.SetText (DataStr.getString(talk.stringId));

		// Both reward loops share one counter, so cards fill slots first and items take what is
		// left: 3 cards and 2 items show the 3 cards and 1 item. itemIcon and itemCount need at
		// least four entries.
		int usedItems = 0;
        if (talk.reward != null && talk.reward.card != null)
        {
            for (int i = 0; i < talk.reward.card.Length && usedItems < 4; ++usedItems, ++i)
            {
                // Visibility is switched on the icon's grandparent, so the whole slot shows or
                // hides together.
                itemIcon[usedItems].gameObject.transform.parent.transform.parent.gameObject.SetActive(true);
                string card_res_id = talk.reward.card[i].imgID.ToString();
                int res_version = GDSProxy.Instance.GetOTAResVersion(card_res_id, "0");
                itemIcon[usedItems].gameObject.GetComponent<OTA_UITexture>().SetCardRes(card_res_id, Card.CardSizeT.SIZE_126_126, res_version, AssetPoolId.CARD_126);
                itemCount[usedItems].gameObject.SetActive(false);
            }
        }
        if (talk.reward != null && talk.reward.extra != null)
        {
            for (int i = 0; i < talk.reward.extra.Length && usedItems < 4; ++usedItems, ++i)
            {
                itemIcon[usedItems].gameObject.transform.parent.transform.parent.gameObject.SetActive(true);
                talk.reward.extra[i].fixData();
                itemIcon[usedItems].setTexturePath(talk.reward.extra[i].fix_icon);
                itemCount[usedItems].text = "x" + talk.reward.extra[i].count.ToString();
                itemCount[usedItems].gameObject.SetActive(true);
            }
        }

		// Hides slots left over from an earlier, longer reward list.
		for (int i = usedItems; i < 4; ++i)
		{
			itemIcon[i].gameObject.transform.parent.transform.parent.gameObject.SetActive(false);
		}

		if( usedItems > 0 )
		{
			upPart.transform.localPosition = Vector3.zero;
			downPart.transform.localPosition = Vector3.zero;
			rewardRoot.SetActive(true);
		}
		else
		{
			rewardRoot.SetActive(false);
			// Without rewards, the two halves move 60 units toward each other to close the gap
			// left by the hidden reward row.
			upPart.transform.localPosition = new Vector3(0,-60,0);
			downPart.transform.localPosition = new Vector3(0,60,0);
		}

		// Runs after the layout moves so the measured bounds include them.
		ResizeBG();

		this.StartScrollOut ();
	}

    public void ResizeBG()
    {
        Bounds myBounds = NGUIMath.CalculateRelativeWidgetBounds(content.transform);
        Vector3 bgScale = dynamicBG.transform.localScale;
        // Background height is the content height plus 60: content 200 units tall gives 260.
        bgScale.y = myBounds.size.y + 20 * 3;
        dynamicBG.transform.localScale = bgScale;
    }

    public void OnOkClick()
    {
        SoundHelper.PlaySFX("UI/Button/Tap");
        if (this.eventHandler != null)
        {
            this.eventHandler(true);
        }
    }

	public void OnClick()
	{
		msgContent.Finish();
	}
}

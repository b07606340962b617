/*
 * Shows one card: picture, name, rarity, level, HP, attack and lock state, with lock, detail and
 * close buttons.
 */
using System;
using UnityEngine;

public class CardBrowser : MonoBehaviour
{
	// Set while a screen (an FTE step) must not be covered by the browser.
	public static bool bCouldNotBeShown = false;

	public OTA_UITexture cardTexture;
	public UILabel nameLabel;
	public UILabel rarityLabel;
	public UILabel levelLabel;
	public UILabel hpLabel;
	public UILabel atkLabel;
	public UISprite lockSprite;
	public GameObject lockButton;
	public GameObject detailButton;
	public GameObject closeButton;

	public event Action lockHandler;
	public event Action detailHandler;
	public event Action closeHandler;

	void Awake()
	{
		UIEventListener.Get(lockButton).onClick = OnLock;
		UIEventListener.Get(detailButton).onClick = OnDetail;
		UIEventListener.Get(closeButton).onClick = OnClose;
	}

	public void SetContent(DeckItemVO card, bool showMax, bool canLock)
	{
		cardTexture.SetLatestCardRes(card.imgID.ToString(), Card.CardSizeT.SIZE_360_540, AssetPoolId.DEFAULT, card.IsFoil);
		nameLabel.text = card.Name;
		rarityLabel.text = StringCommon.GetRarityName(card.star);
		levelLabel.text = (showMax ? card.maxPerfectLevel : card.level) + "/" + card.maxLevel;
		hpLabel.text = (showMax ? card.maxPerfectHP : card.HP).ToString();
		atkLabel.text = (showMax ? card.maxPerfectATK : card.ATK).ToString();
		lockButton.SetActive(canLock);
		lockSprite.gameObject.SetActive(card.IsLocked);
	}

	void OnLock(GameObject go)
	{
		if (lockHandler != null)
		{
			lockHandler();
		}
	}

	void OnDetail(GameObject go)
	{
		if (detailHandler != null)
		{
			detailHandler();
		}
	}

	void OnClose(GameObject go)
	{
		if (closeHandler != null)
		{
			closeHandler();
		}
	}
}

/*
 * Shows one deck profile entry in the selector. SetContent fills in the profile's name, cost,
 * attack, HP, rank and hero card. SetContentTip shows the price of unlocking that slot. Clicks go
 * to the enclosing DeckSelector, and UpdateOption copies the edited name label back into data.
 */
using UnityEngine;
using System;
using PrideRo;

public class DeckOption : MonoBehaviour
{
	public int mIndex;
    public UILabel lb_name;
    public UISprite sp_rank;
    public UILabel lb_bp;
    public UILabel lb_atk;
    public UILabel lb_hp;
    public UISprite sp_array;
	public GameObject go_slot;
	public GameObject go_tip;

	public UISprite sp_gold;
	public UILabel lb_needs;
	public UILabel lb_index;
	public UIInput nameInput;

    public Card card;

    public DeckProfileOption data;

    public void Refresh()
    {
        SetContent(mIndex);
    }

	public void SetContent(int idx)
    {
        // Any exception, such as an index past the profile list, is logged against this object and
        // not rethrown.
        try{

            mIndex = idx;

            data = DeckProxy.deckProfile.profile.options[mIndex];

            string count = data.name;

            // An unnamed profile gets a localized default with its 1-based number, e.g. index 0
            // passes 1.
            if (string.IsNullOrEmpty(count))
            {
                count = DataStr.getString("common.button.party1", (mIndex + 1));
            }
            PrideRo.Utils.SetLabel(lb_name, count);
            PrideRo.Utils.SetLabel(lb_bp, data.totalCost);
            PrideRo.Utils.SetLabel(lb_atk, data.totalATK);
            PrideRo.Utils.SetLabel(lb_hp, data.totalHP);

            PrideRo.Utils.SetLabel(lb_index, mIndex+1);

            // Sprite name comes from the rank, e.g. rank 3 gives "common_rank_3".
            sp_rank.spriteName = "common_rank_" + data.rank;
            sp_rank.MakePixelPerfect();


            // A heroImg of 0 or less leaves the card image as it was.
            if (data.heroImg > 0)
            {
                card.setSmallCardId(data.heroImg, false);
            }

            ShowTip(false);
        }catch(Exception e)
        {
            Debug.LogException(e, this);
        }
    }

	public void SetContentTip(int idx)
	{
        mIndex = idx;
		ShowTip(true);
		
		int unlockCost = DeckProxy.deckProfile.slotCost[idx].costNum;
		string unlockCostType = DeckProxy.deckProfile.slotCost[idx].costType;


		PlayerInfo info = PlayerInfoProxy.Instance().data;

		string color = "[ff0000]";
		// Green when the player holds enough of the matching currency, red otherwise; e.g. 500
		// gold against a 300 gold cost shows "[00ff00]300[-]". Any other cost type stays red.
		if( (unlockCostType == "gold" && info.gold >= unlockCost ) ||
			(unlockCostType == "gems" && info.gems >= unlockCost ) )
		{
			color = "[00ff00]";
		}

		string label = color + unlockCost + "[-]";
        PrideRo.Utils.SetLabel(lb_needs, label);
        // Any cost type other than "gold" shows the gems icon.
        sp_gold.spriteName = (unlockCostType == "gold")
                                  ? "common_icon_gold"
                                  : "common_icon_gems";
	}

	void ShowTip(bool bTrue)
	{
		// The slot view and the unlock tip are shown one at a time.
		go_slot.gameObject.SetActive(!bTrue);
		go_tip.gameObject.SetActive(bTrue);
	}

    public void MarkAsActive(bool bTrue)
    {
        sp_array.gameObject.SetActive(bTrue);

        if(!bTrue)
        {
            lb_name.color = UnityEngine.Color.white;
        }
    }

    public void OnClick()
    {
        SoundHelper.PlaySFX("UI/Button/Tap", 1);

        DeckSelector ds = NGUITools.FindInParents<DeckSelector>(gameObject);
        if(ds != null)
        {
            ds.OnOptionClick(this);
        }
    }

    public void OnEditClick()
    {
        // Selects this option first, then puts focus on the name input.
        OnClick();

		UICamera.selectedObject = nameInput.gameObject;
    }

	public void OnSubmit()
	{
		// set the name label back to white, submitting a UIInput changes its color
		lb_name.color = UnityEngine.Color.white;
	}

	public void UpdateOption()
	{
		// Does nothing before SetContent has assigned data.
		if(data != null)
			data.name = lb_name.text;
	}
}

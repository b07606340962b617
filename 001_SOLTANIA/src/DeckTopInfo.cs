/*
 * Shows deck totals: ATK, HP, a star-based rank with its sprite, and team cost against the
 * player's maximum. The team cost turns red when it goes over. IsCostExceed reports the result of
 * the last SetContent. The four optional click targets each open a confirmation dialog with its
 * own help string.
 */
using UnityEngine;

public class DeckTopInfo : MonoBehaviour
{
	public UILabel totalATK;
	public UILabel totalHP;
	public UILabel totalCost;
    public UILabel teamCost;
    public UILabel deckRank;
    public UIImageButton helpBtn;
    public UISprite sp_rank;
    public GameObject clicked1;
	public GameObject clicked2;
	public GameObject clicked3;
	public GameObject clicked4;
	
	private bool bExceedCost = false;
	
	void Awake()
	{
		// Each listener is attached only when its object is assigned, and it replaces any earlier
		// onClick.
		if(clicked1 != null)
		{
			UIEventListener.Get(clicked1).onClick = this.OnClick1;
		}
		if(clicked2 != null)
		{
			UIEventListener.Get(clicked2).onClick = this.OnClick2;
		}
		if(clicked3 != null)
		{
			UIEventListener.Get(clicked3).onClick = this.OnClick3;
		}
		if(clicked4 != null)
		{
			UIEventListener.Get(clicked4).onClick = this.OnClick4;
		}
	}
	
	void Start()
	{
	}

    public void SetContent()
    {
        DeckProxy deckProxy = GetProxy();
        // If no DeckProxy is found, every label keeps its previous value.
        if (deckProxy == null)
            return;

        totalATK.text = deckProxy.GetSumByProperty("ATK").ToString();
        totalHP.text = deckProxy.GetSumByProperty("HP").ToString();

        deckRank.text = deckProxy.GetDeckRankByStar().ToString();
        // The sprite name comes from the rank; rank 3 gives "common_rank_3". MakePixelPerfect then
        // resizes the sprite to match.
        sp_rank.spriteName = "common_rank_" + deckProxy.GetDeckRankByStar().ToString();
        sp_rank.MakePixelPerfect();

        PlayerInfo info = PlayerInfoProxy.GetPlayerInfo();

        int teamCostValue = deckProxy.CaculateTotalCost();
        // Without player info the cap falls back to 1, so any team cost above 1 shows as exceeded.
        int totalCostValue = info != null ? info.maxBP : 1;

        teamCost.text = teamCostValue.ToString();
        totalCost.text = totalCostValue.ToString();
        // This stays false until SetContent runs. A cost of 52 against a maxBP of 50 sets it to
        // true and colours the label red.
        bExceedCost = teamCostValue > totalCostValue;
        teamCost.color = bExceedCost ? Color.red : Color.white;
    }

	public bool IsCostExceed()
	{
		return bExceedCost;
	}
	private void HandleBackHome()
    {
        ApplicationFacade.Instance.SendNotification("save_deck", "menu_option_go_home");
    }

    DeckProxy GetProxy()
    {
        return ApplicationFacade.Instance.RetrieveProxy("DeckProxy") as DeckProxy;
    }
	
	public void OnClick1(GameObject obj)
	{
		// The four handlers differ only in the string key they load.
		ConfirmationVO vo = new ConfirmationVO(DataStr.getString("chrome.deckRank.confirmation"),string.Empty,1, null, false);
		ApplicationFacade.Instance.SendNotification("showConfirmation",vo);
	}
	
	public void OnClick2(GameObject obj)
	{
		ConfirmationVO vo = new ConfirmationVO(DataStr.getString("chrome.hp.confirmation"),string.Empty,1, null, false);
		ApplicationFacade.Instance.SendNotification("showConfirmation",vo);
	}
	
	public void OnClick3(GameObject obj)
	{
		ConfirmationVO vo = new ConfirmationVO(DataStr.getString("chrome.attack.confirmation"),string.Empty,1, null, false);
		ApplicationFacade.Instance.SendNotification("showConfirmation",vo);
	}
	
	public void OnClick4(GameObject obj)
	{
		ConfirmationVO vo = new ConfirmationVO(DataStr.getString("chrome.manaCost.confirmation"),string.Empty,1, null, false);
		ApplicationFacade.Instance.SendNotification("showConfirmation",vo);
	}
}

/*
 * Specialises the card evolve screen for foiling. The candidates are foil cards, and previewed
 * stats add a base-stat bonus scaled by the foil factor. Pressing the evolve button spends one
 * foil step locally, refreshes the progress bar and sends a foil request. The status bar shows the
 * mockingjay card count and enables the trigger only while that count is positive.
 */
using System;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;

using Object = UnityEngine.Object;


public class CardFoilView : CardEvolveView
{
	private CardADPage mockingJayAD;
	public CardADPage mockingJayADPrefab;
	public UISlider foilProgress;
	public UILabel mockingjayLeft;
	public UILabel foilProgressLabel;

	public CardFoilFTEView foilFTEPage;
	public ItemTipContainer tipContainer;

    protected override List<DeckItemVO> GetCandidates(DeckItemVO hero)
    {
		return this.GetDeckProxy().GetFoilCards(hero);
    }

    protected override DeckItemVO CalcEvolveValue(DeckItemVO curCard, DeckItemVO sacrifice)
    {
        DeckItemVO ret = GDSProxy.Instance.gds_GetDeckItemVO(curCard.id);
        // Current stats are divided by their multiplier, with 0 treated as 1, and the base stat
        // times FoilFactor is added. For example, HP 300 with multiplier 2, base HP 100 and factor
        // 0.5 gives 150 + 50 = 200.
        float HP = curCard.HP / (curCard.multipleHP == 0 ? 1 : curCard.multipleHP) + ret.HP * ret.FoilFactor;
        float ATK = curCard.ATK / (curCard.multipleATK == 0 ? 1 : curCard.multipleATK) + ret.ATK * ret.FoilFactor;
        ret.HP = (int)HP;
        ret.ATK = (int)ATK;
        return ret;
    }

	public override void UpdateStatusBar()
	{
		base.UpdateStatusBar();
		
		// When player data is missing, the count label and trigger keep their previous state.
		if(PlayerInfoProxy.Instance() == null || PlayerInfoProxy.Instance().data == null)
		{
			return;
		}
		var playerData = PlayerInfoProxy.Instance().data;
		var t = playerData.mockingjayCard;
		this.mockingjayLeft.text = t.ToString();
		// With a count of 0 the trigger is disabled, so no foil request can start from the button.
		this.EvolveTrigger.GetComponent<UIImageButton>().isEnabled = t > 0;
	}

	protected override void OnEvolveButtonClicked(GameObject go)
	{
		if(hero == null)
		{
			return;
		}

		// Progress is advanced and redrawn before the request is sent, so the bar moves without
		// waiting for the reply.
		hero.AddFoilProcess(1);
		this.UpdateFoilProgress();
		GetEvolveProxy().FoilCards(hero.gid, 1);
	}

    /// <summary>
    /// Overridden with an empty body, because foil requests are sent from OnEvolveButtonClicked.
    /// </summary>
    public override void EvolveCard(DeckItemVO heroCard,DeckItemVO sacrifice)
    {
    }

	protected override void ShowEvolveResult(List<DeckItemVO> list)
	{
		this.Clear();
		ApplicationFacade.Instance.SendNotification("module_foil_result", list);
	}

	private void OnCloseMockingJayADHandler(GameObject go)
	{
		this.tipContainer.gameObject.SetActive(false);
	}

	public void ShowMockingJayAD()
	{
		ApplicationFacade.Instance.SendNotification("module_foil_fte");
		this.tipContainer.gameObject.SetActive(true);
	}

	private void UpdateFoilProgress()
	{
		var cur = 0;
		var max = 0;
		if(this.hero == null)
		{
			// With no hero, cur and max stay 0, so the label reads "0/0".
			this.foilProgress.sliderValue = 0;
		}
		else
		{
			this.foilProgress.sliderValue = hero.GetFoilProgress(ref cur, ref max);
		}

		this.foilProgressLabel.text = cur.ToString() + "/" + max.ToString();
	}

	public override void OnStorageUpdate(object sender, SimpleEventArgs args)
	{
		BaseCard.Preview(hero, null);
		EvolveTrigger.gameObject.SetActive(hero != null);
		if ( hero != null)
		{
            // The preview passes a null sacrifice, because the foil value depends only on the
            // hero.
            DeckItemVO co = CalcEvolveValue(hero, null);
            NewCardInfoAnim.Preview(co.HP, co.ATK, co.level, false, false);
            NewCardInfoAnim.SetColor(Color.green);
		}
		else
		{
			NewCardInfoAnim.Preview(null, null, false);
			NewCardInfoAnim.SetColor(Color.white);
		}
		this.UpdateFoilProgress();
	}

	public override int CalcTotalCost()
	{
		// A foil costs no currency here, because the limit comes from the mockingjay count.
		return 0;
	}
}

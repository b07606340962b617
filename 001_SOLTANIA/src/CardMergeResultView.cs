/*
 * Displays an enhance result. Awake creates one Card from the prefab under the left panel, and
 * SetContent reuses that card. SetContent shows the new card and lists old and new level, HP and
 * attack, plus the experience fraction. A click raises clickHandler, which the result mediator
 * uses to pop the module.
 */
using System;
using UnityEngine;

using Object = UnityEngine.Object;

public class CardMergeResultView : MonoBehaviour
{
	public UIPanel leftPanel;
	public Card cardPrefab;

	private Card card;

	public UILabel originLevel;
    public UILabel finalLevel;
    public UILabel maxLevel;
    public UILabel originLife;
    public UILabel finalLife;
    public UILabel originAttack;
    public UILabel finalAttack;
	public UISlider expBar;
    public UITexture bg;


	public EnhanceResultVO data;

	public CardMergeResultView()
	{
	}

    public event EventHandler<EventArgs> clickHandler;

	public void Awake()
	{
		// Created once in Awake, so SetContent must not run before Awake.
		this.card = Object.Instantiate(cardPrefab) as Card;
		this.card.transform.parent = this.leftPanel.transform;
		this.card.transform.localPosition = new Vector3(200,-330,0);
		this.card.transform.localScale = new Vector3(1, 1, 1);
	}

	public void SetContent(EnhanceResultVO vo)
	{
		this.data = vo;

		var hero = this.data.oldCard;

		var currentCard = this.data.newCard;
		this.card.SetContent(currentCard);

        originLevel.text = hero.level + "";
        finalLevel.text = currentCard.level + "";
        originLife.text = hero.HP + "";
        finalLife.text = currentCard.HP + "";
        originAttack.text = hero.ATK + "";
        finalAttack.text = currentCard.ATK + "";
		// Multiplying by 1f forces float division. For example, exp 30 of EXP 120 gives 0.25.
		expBar.sliderValue = ( currentCard.exp * 1f )/currentCard.EXP;
	}

    public void OnHomeClick()
    {
        ApplicationFacade.Instance.SendNotification("menu_option_go_home");
    }

	private void OnClick()
	{
        // The mediator subscribes to this event in its constructor.
        this.clickHandler(this, new EventArgs());
	}
}

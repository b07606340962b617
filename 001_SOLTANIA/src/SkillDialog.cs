/*
 * Popup that describes one combo skill. Awake spawns four small card previews placed from xArr and
 * yArr. SetContent fills the name, effect, condition, description and level-up labels from
 * localized strings keyed by the skill, and shows up to four of the combo's cards. Enabling clears
 * the labels, loads the background texture and shows a screen mask; disabling unloads the texture
 * and hides the mask. Tapping the dialog or the close background deactivates it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PrideRo;

public class SkillDialog : MonoBehaviour {

	public GameObject dlg;  /// 信息框background
    public GameObject close;  /// 关闭背景
    public OTA_UITexture icon;   /// combo技能icon
	public UILabel lb_name;    /// combo技能名称
	public UILabel lb_effect;  /// combo技能效果
	public UILabel lb_condition;  /// combo激活条件
    public UILabel lb_levelup_condition; /// combo升级条件
    public UILabel lb_character;  /// 角色任务相关combo描述

    public Card cardPrefab;
    public GameObject go_cardList;

    private List<Card> mComboCards;

    public UITexture ut_bg;

    // 横，竖
    public int[] xArr = new int[4] { -100, 100, 100, -100 };
    /// <summary>
    /// Together with xArr, this places the four previews in the order top-left, top-right,
    /// bottom-right, bottom-left.
    /// </summary>
    public int[] yArr = new int[4] { 50, 50, -50, -50 };

	#region Mediator methods

	void Awake()
	{
        mComboCards = new List<Card>();
        // Exactly four previews are made, so xArr and yArr need at least four entries. If the
        // prefab or the container is unset, the list stays empty and SetContent shows no cards.
        if (go_cardList != null && cardPrefab != null) {
            for (int i = 0; i < 4; ++i) {
                Card c = GameObject.Instantiate(cardPrefab) as Card;
                c.transform.parent = go_cardList.transform;
                c.transform.localPosition = new Vector3(xArr[i], yArr[i], -1);
                c.transform.localScale = new Vector3(0.6f, 0.6f, 1);
                mComboCards.Add(c);
            }
        }
	}

	void Start()
	{
		Utils.BindButtonClickEvent(dlg, "OnDlgTap", this.gameObject);
        Utils.BindButtonClickEvent(close, "OnDlgTap", this.gameObject);
	}

    /*
     * 清空所有文本
     */
    void OnEnable() {
        SetLable(lb_name, string.Empty);
        SetLable(lb_effect,string.Empty);
        SetLable(lb_condition,string.Empty);
        SetLable(lb_character,string.Empty);
        SetLable(lb_levelup_condition, string.Empty);
        TextureHelper.SetTexture(ut_bg, TextureManager.Instance.GetTexture("UI/deck_combo_bg"));
        MainContainer.ShowScreenMask(true, false, false, null, null, 0.60f);
    }

    void OnDisable() {
        TextureHelper.UnloadTexture(ut_bg);
        MainContainer.ShowScreenMask(false, false, false, null, null, 0.60f);
    }

    void OnDlgTap()
    {
        this.gameObject.SetActive(false);
    }
    #endregion

    public void SetContent(ComboItemVO vo)
    {
        if (icon != null)
        {
            icon.SetComboIcon(vo.skill.ToString());
        }
        // Each key is a prefix followed by vo.skill's string form, for example "skill.name." plus
        // that string.
        SetLable(lb_name, DataStr.getString("skill.name." + vo.skill.ToString()));
        SetLable(lb_effect, DataStr.getString("skill.effect." + vo.skill.ToString()));
        SetLable(lb_condition, DataStr.getString("skill.condition." + vo.skill.ToString()));
        SetLable(lb_character, DataStr.getString("skill.desc." + vo.skill.ToString()));
        SetLable(lb_levelup_condition, DataStr.getString("skill.lvcondition." + vo.skill.ToString()));

        // Preview i shows deckItems[i] when that item exists and is hidden otherwise. With five
        // items only the first four show; with null deckItems every preview is hidden.
        if (vo.deckItems != null && mComboCards.Count > 0) {
            for (int i = 0, l = mComboCards.Count; i < l; ++i) {
                mComboCards[i].SetContent(i < vo.deckItems.Count ? vo.deckItems[i] : null, null, false, false);
                mComboCards[i].gameObject.SetActive(i < vo.deckItems.Count);
            }
        } else {
            for (int i = 0, l = mComboCards.Count; i < l; ++i) {
                mComboCards[i].gameObject.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Labels that aren't assigned are skipped.
    /// </summary>
    public void SetLable(UILabel lb, string ctx)
    {
        if(lb != null)
            lb.text = ctx;
    }

    DeckProxy GetProxy()
    {
        return ApplicationFacade.Instance.RetrieveProxy("DeckProxy") as DeckProxy;
    }
}

/*
 * Card that also shows a faction border and a skill name and description. A single click opens the
 * card browser for the last card set.
 */
using UnityEngine;

public class GachaAdCard : Card
{
    DeckItemVO mData;
	public UILabel lb_skillDesc = null;
    public UISprite sp_faction = null;

	public GachaAdCard()
	{
	}

    public void SetAdContent(GachaAdCardVO vo)
    {
        // A null VO or null card leaves the previous content and mData unchanged.
        if (vo == null || vo.card == null)
            return;

        mData = vo.card;
        var card = vo.card;
        SetContent(card);
        _setFaction(card);
        _setSkill(card);
    }

    public void SetAdContent(DeckItemVO vo)
    {
        mData = vo;
        SetContent(vo);
        _setFaction(vo);
        _setSkill(vo);
    }

    void _setFaction(DeckItemVO vo)
    {
        // Clan 1 maps to "camelot", 2 to "druid" and any other value to "boss". For example, clan
        // 2 gives the sprite "card_border_clan_druid".
        var str = (vo.clan == 1 ? "camelot" : (vo.clan == 2 ? "druid" : "boss"));
        sp_faction.spriteName = "card_border_clan_" + str;
    }

    void _setSkill(DeckItemVO vo)
    {
        var name = DataStr.getString("skill.name." + vo.skillId);
        var desc = DataStr.getString("skill.desc." + vo.skillId);
        // NGUI color tags show the skill name in a highlight color and the description in white.
        var str = "[FFF1A4]" + name + ":  [FFFFFF]" + desc;

        PrideRo.Utils.SetLabel(lb_skillDesc, str);
    }

	void OnDisable()
	{

	}

	public void OnSingleClick()
	{
        ApplicationFacade.Instance.SendNotification("showCardBrowser", mData);
	}
}

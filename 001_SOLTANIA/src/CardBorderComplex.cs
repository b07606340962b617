/*
 * Builds NGUI sprite names for six border parts from the card's clan and borderType. Names follow
 * card_border_<part>_<clan>, with "g" appended when borderType is 1, except for the clan icon. For
 * example, clan 1, borderType 1 and the frame give "card_border_frame_camelotg". The override does
 * not call the base, so ut_border and mClan are untouched.
 */
using UnityEngine;

public class CardBorderComplex : CardBorder 
{
	public UISlicedSprite sp_frame					= null;
	public UISprite	sp_top							= null;
	public UISprite	sp_clan							= null;
	public UISprite sp_cost							= null;
	public UISprite	sp_bottom						= null;
	public UISprite sp_level						= null;
	public GameObject go_evolveList					= null;
	
	public override void UpdateBorder(DeckItemVO vo, Card.CardSizeT cardSize)
	{
		// Clan 1 maps to "camelot", and every other value maps to "druid".
		string clanStr = vo.clan == 1?"camelot":( vo.clan == 2?"druid":"druid");
		
		_setSprite(sp_frame, "frame", clanStr, vo.borderType == 1);
		_setSprite(sp_top, "top", clanStr, vo.borderType == 1);
		_setSprite(sp_clan, "clan", clanStr, false);
		_setSprite(sp_cost, "cost", clanStr, vo.borderType == 1);
		_setSprite(sp_level, "level", clanStr, vo.borderType == 1);
		_setSprite(sp_bottom,"bottom", clanStr, vo.borderType == 1);
	}
	
	private void _setSprite(UISprite sp, string name, string suffix, bool golden = false)
	{
		if(sp != null)
		{
			string spriteName = "card_border_" +name +"_" +suffix;
			if (golden)
				spriteName += "g";
			
			sp.spriteName = spriteName ;
		}
	}
}

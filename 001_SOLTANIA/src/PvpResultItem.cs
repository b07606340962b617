/*
 * Fills one row of a battle result. It maps the row type to title and description string keys,
 * shows the point value, and adjusts the type icon and streak label to match the mode.
 */
using UnityEngine;

public class PvpResultItem : MonoBehaviour 
{
	public UILabel lb_title;
	public UILabel lb_desc;
	public UILabel lb_might;
	public UILabel lb_streakBonus;
	public UILabel lb_ItemType ;
	public UISprite sp_ItemType ;

    public void SetContent(ResultRowVO row,bool win ,PVPMode mode = PVPMode.PVP_ARENA)
	{
		string keyTitle = string.Empty;
		string keyDesc  = string.Empty;
		
		// Win or loss matters only for "basePoint" rows; the other known types have a single text.
		switch (row.type)
		{
		case "basePoint":
			if (win)
			{
				keyTitle = "pvp.result.title.victory";
				keyDesc  = "pvp.result.desc.victory";
			}
			else
			{
				keyTitle = "pvp.result.title.defeat";
				keyDesc  = "pvp.result.desc.defeat";
			}break;
		case "dominationPoints":
			keyTitle = "pvp.result.title.survive";
			keyDesc  = "pvp.result.desc.survive";
			break ;	
		case "bonus":
			keyTitle = "pvp.result.title.streak";
			keyDesc  = "pvp.result.desc.streak";
			break;
			
		case "mightPool":
			keyTitle = "pvp.result.title.bonusmight" ;
			keyDesc  = "pvp.result.desc.bonusmight" ;
			break ;
		}

		  
		PrideRo.Utils.SetLabel(lb_title,		DataStr.getString(keyTitle));	
		PrideRo.Utils.SetLabel(lb_desc ,		DataStr.getString(keyDesc) );
		PrideRo.Utils.SetLabel(lb_might,		row.point);

		// In arena mode the streak label shows only on "bonus" rows. For example, a streakBonus of
		// 20 reads "(+20%)".
		if(mode == PVPMode.PVP_ARENA)
		{
			PrideRo.Utils.SetLabel(lb_streakBonus, "(+" + row.streakBonus + "%)");
			lb_streakBonus.gameObject.SetActive(row.type == "bonus") ;
			sp_ItemType.spriteName = "common_might";
			lb_ItemType.text = DataStr.getString("pvp.rewards.tab.might");
		}

		else if( mode == PVPMode.PVP_CASTLE_MARCHING_ENCOUNTER || mode == PVPMode.PVP_CASTLE_NPC_ENCOUNTER || 
		        mode == PVPMode.PVP_CASTLE_GARRISON_ENCOUNTER )
		{
			sp_ItemType.spriteName = "castle_pvp_point";
			lb_ItemType.gameObject.SetActive(false);
			lb_streakBonus.gameObject.SetActive(false);
		}
    }
}

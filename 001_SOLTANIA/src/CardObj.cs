/*
 * Fills a card view's level, HP, attack and cost labels, its middle-size card texture, and its
 * star and evolution-bean rows from a deck item. Reward cards take the same path through
 * SetDeckVO.
 */
using UnityEngine;

#pragma warning disable 1591

public class CardObj: MonoBehaviour
{
	public UILabel l_name;
	public EXT_UITexture image;
	public UILabel lb_level;
	public UILabel lb_hp;
	public UILabel lb_atk;
	public UILabel lb_cost;
	public GameObject go_starlist;
	public GameObject go_beanlist;	
	
	public void SetContent(RewardCardVO card){
		SetDeckVO(card);
	}
	
	public void SetDeckVO(DeckItemVO card) {
		lb_level.text = card.level.ToString();
		lb_hp.text = card.HP.ToString();
		lb_atk.text = card.ATK.ToString();
		lb_cost.text = card.cost.ToString();
		image.setTexture(TextureManager.Instance.GetMiddleCard(card.imgID + ""), false);
		
		setBeanAndStar(card.evolveLevel, card.star);
	}
	
	protected void setBeanAndStar(int bean, int star)
	{
		
		if (go_starlist != null)
		{
			// Expects at least seven children under the star container. Stars below the star count
			// are shown and spaced 15 units apart, so a 3-star card shows children 0 to 2 at x 0,
			// 15 and 30.
			for(int i = 0; i < 7; ++i)
			{
				GameObject go = go_starlist.transform.GetChild(i).gameObject;
				if(go != null)
				{
					go.SetActive(i < star);
					go.transform.localPosition = new Vector3(i * 15,0,0);
				}
			}
		}
		
		if (go_beanlist != null)
		{
			// Four bean slots: the first `bean` slots get the red sprite and the rest get the gray
			// one, so an evolve level of 2 gives two red and two gray.
			for(int i = 0; i < 4; ++i)
			{
				UISprite sp = go_beanlist.transform.GetChild(i).GetComponent<UISprite>();
				if(sp != null)
				{
					sp.spriteName = i < bean ? "common_icon_bean_red" : "common_icon_bean_red_gray";
					sp.transform.localScale = new Vector3(25,25,1);
				}
			}
		}
	}
}

/*
 * Fills one source-card panel on the result screen with the level, bonus HP and ATK, the card
 * image, and a rate of +10% when the card is at max level, otherwise +5%.
 */
using UnityEngine;

public class ResultCardItem : MonoBehaviour {

    public EXT_UITexture ext_img;
    public UILabel l_lv;
    public UILabel l_rate;
    public UILabel l_hp;
    public UILabel l_atk;

    public Card cardObj;

    public void SetContent(DeckItemVO vo)
    {
        if (vo.level == vo.maxLevel) {
            l_rate.text = "+10%";
        } else {
            l_rate.text = "+5%";
        }
        l_lv.text = DataStr.getString("upgrade.Result.LV", vo.level);
        l_hp.text = vo.getBonusHP().ToString("f0");
        l_atk.text = vo.getBonusATK().ToString("f0");

        cardObj.SetContent(vo, null);
    }
}

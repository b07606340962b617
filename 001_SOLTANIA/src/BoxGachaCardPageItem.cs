/*
 * Extends the card page entry to show the card's name and to switch an extra highlight sprite
 * along with the mark button sprite.
 */
using UnityEngine;

public class BoxGachaCardPageItem : UICardPageItem {
    public UILabel cardName;            //卡牌名字
    public UISprite markSprite;         //为了在聚焦时得到高亮Mark
    public override void SetContent( UICardPageItemVO dataVo, bool needSetCard )
    {
        base.SetContent( dataVo , needSetCard);

        if( dataVo != null && dataVo.data != null )
        {
            cardName.text = dataVo.data.Name;
        }
    }

    override public bool IsMarked
    {
        get
        {
            return( data != null && data.isMarked);
        }
        set
        {
            // Without data the setter changes nothing and the getter reports false.
            if (data != null)
            {
                data.isMarked = value;
                this.markButtonSprite.enabled = value;
                this.markSprite.enabled = value;
            }
        }
    }
}

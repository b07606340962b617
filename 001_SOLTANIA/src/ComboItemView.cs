/*
 * One slot of a combo table. It shows a combo's skill icon, a border and a scale animation, and
 * forwards clicks and long presses to the ComboTableView found among its parents in Start. A slot
 * has two icon paths: SetSkillIcon draws on the plain texture and SetContent on the OTA texture.
 * PlayAni runs the scale tween as back-and-forth cycles that OnAniEnd counts.
 */
using PrideRo;
using UnityEngine;

public class ComboItemView : UIClicker
{
    #region member variable
    public GameObject          go_bg;
    public OTA_UITexture       ut_icon;
    public UITexture           ut;

    public TweenScale          aniScale;

    public ComboItemVO         data;

    private ComboTableView     table;
    #endregion

    public string mSkillType;
	//--------------------------------------------------------------------------
    #region Lifecycle method

    private int nCount  = 0;
    /// <summary>
    /// Number of tween endings to wait for before the animation is reported over. PlayAni sets it
    /// to twice the requested repeats.
    /// </summary>
    private int nMaxCount = 2;
    private void Start()
    {
        this.table = NGUITools.FindInParents<ComboTableView>(this.gameObject);
    }

    public void SetSkillIcon(string skillType)
    {
        mSkillType = skillType;
        Utils.SetTexture(ut, "Skill/" + skillType, false, true);
        go_bg.gameObject.SetActive(false);
    }

    public void ClearSkillIcon()
    {
        mSkillType = null;
        Utils.SetTexture(ut, null, true, true);
        go_bg.gameObject.SetActive(false);
    }

    public void SetContent(ComboItemVO vo,bool showBoarder=true)
    {
        // Restores full scale in case an earlier animation stopped partway.
        this.aniScale.transform.localScale = new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);
        this.data = vo;

        if (vo != null)
        {
            SetOtaTexture(vo.skill.ToString());
        }
        else
        {
            SetOtaTexture(null);
        }

        this.go_bg.gameObject.SetActive(showBoarder);
    }

    private void SetOtaTexture(string skillType)
    {
        // The previous icon is released first, so a null or empty skill leaves the slot without an
        // icon.
        this.ut_icon.Release();
        if(!string.IsNullOrEmpty(skillType)) 
        {
            ut_icon.SetComboIcon(skillType);
        }
    }

    public void PlayAni(int times)
    {
        if (aniScale != null && times > 0)
        {
            nCount  = 0;
            nMaxCount = times * 2;

            aniScale.Reset();
            aniScale.Play(true); 
        }
    }

    public override void OnSingleClick()
    {
        base.OnSingleClick();

        if (table != null)
        {
            table.OnComboClick(this);
        }
    }

    #endregion

    public override void OnLongPressed()
    {
        base.OnLongPressed();

        if (table != null)
        {
            table.OnComboLongPress(this);
        }
    }

    public override void OnLongPressOver()
    {
        base.OnLongPressOver();
        if (table != null)
        {
            table.OnComboLongPressOver(this);
        }
    }

    public void OnAniEnd()
    {
        this.nCount++;
        if (this.nCount == this.nMaxCount)
        {
            if (table != null)
            {
                table.OnComboAniEnd(this);
            }
        }
        else
        {
            // Example with times = 1: the forward play ends, nCount becomes 1 and the tween
            // reverses. When that ends, nCount is 2, which equals nMaxCount, and the table is
            // told.
            aniScale.Play((this.nCount % 2 == 0) ? true : false);
        }
    }
}

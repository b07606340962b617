/*
 * Checkbox that carries a language id and reports itself to the enclosing SettingLangView when it
 * becomes checked.
 */
using UnityEngine;
using PrideRo;

public class LangOption : UICheckbox
{
    public string langId;
    public UILabel lb_lang;

    void OnActivate()
    {
        SettingLangView owner = NGUITools.FindInParents<SettingLangView>(this.gameObject);
        if (owner != null)
        {
            // Unchecking is ignored, so only the newly chosen option reports.
            if (this.isChecked)
            {
                owner.onChoose(this);
            }
        }
    }

    public void SetContent(string id, string str)
    {
        langId = id;
        lb_lang.SetLabel(str);
    }
}

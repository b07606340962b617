/*
 * One sidebar button. SetContent fills the icon, the localized label, the Escape-key response, an
 * optional NumberTip and the effect name from a ToolBarItemVO. The VO stays in data for
 * ToolBarPanelView's tag lookups. OnClick, which NGUI reaches by message, plays the item's sound
 * and raises clickHandler. Later calls update the text, tip, grey state or effect in place.
 */
using UnityEngine;
using System;

public class ToolBarTemplate : MonoBehaviour
{
    public ToolBarItemVO data;
    public UIImageButton button;
    public UISprite icon;
    public UILabel context;

    public GameObject tipParent;
    public NumberTip tipPrefab;
    private NumberTip tip;
    private Vector3 iconPos;

    /// <summary>
    /// Appended to the icon sprite name to select its grey variant.
    /// </summary>
    private string mSuffix = "_grey";

    public GameObject EffectGO;
    private EffectObject eo;

    public event EventHandler<EventArgs> clickHandler;
    
    private void Awake()
    {
        iconPos = icon.transform.localPosition;
    }

    private void Start()
    {

    }
    private void Update()
    { }

    private void OnClick()
    {
        // With no subscriber the click is dropped entirely, including its sound.
        if (clickHandler != null)
        {
            if (data != null && data.sfxName != null && data.sfxName.Length > 0)
                SoundHelper.PlaySFX(data.sfxName);
            clickHandler(this, new EventArgs());
        }
    }

    public void SetContent(ToolBarItemVO vo)
    {
        // vo must be non-null, since its fields are read directly.
        data = vo;
        if (!string.IsNullOrEmpty(vo.iconSprite))
        {
            icon.gameObject.SetActive(true);
            icon.spriteName = vo.iconSprite;
        }
        else
        {
            icon.gameObject.SetActive(false);
        }
        icon.MakePixelPerfect();
        if (vo.context == null || vo.context == string.Empty)
        {
            context.text = string.Empty;
        }
        else
        {
            context.text = DataStr.getString(vo.context);
        }
        SetResponseButton(vo.isEscapeResponse);
        
        // The tip is made once and kept. Later content without needTip reuses the button with the
        // old tip object, which the panel hides through ShowTip(false) before refilling.
        if (vo.needTip == 1 && tip == null)
        {
            tip = Instantiate(tipPrefab) as NumberTip;
            tip.transform.parent = tipParent.transform;
            tip.transform.localScale = Vector3.one;
            tip.transform.localPosition = new Vector3(0, 0, -5);
        }

        if (!string.IsNullOrEmpty(vo.effectName) && EffectGO != null)
        {
            // Caches the EffectObject from EffectGO. ShowEffect falls back to this GameObject's
            // own EffectObject when nothing was cached here.
            eo = EffectGO.GetComponent<EffectObject>();
            eo.effectName = vo.effectName;
        }
    }

    /// <summary>
    /// Adds the EscapeResponseButton on first need and reuses it afterwards. Turning it off only
    /// disables it, so the component stays on the button.
    /// </summary>
    public void SetResponseButton(bool isEscapeResponse)
    {
        if (isEscapeResponse)
        {
            if (button.GetComponent<EscapeResponseButton>() == null)
            {
                button.gameObject.AddComponent<EscapeResponseButton>();
            }
            EscapeResponseButton erb =
                button.gameObject.GetComponent<EscapeResponseButton>();

            erb.enabled = true;
            erb.priority = ModulePriority.HOME;
            erb.subPriority = (int)ResponsePriority.SidebarButtonHomeModule;
        }
        else
        {
            if (button.GetComponent<EscapeResponseButton>() != null)
            {
                button.GetComponent<EscapeResponseButton>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Toggles the collider and the background sprite; the icon is greyed separately in
    /// SetIconGray.
    /// </summary>
    public void SetEnabled(bool enable)
    {
        button.collider.enabled = enable;
        if (enable)
        {
            button.target.spriteName = "button_sidebar_normal";
        }
        else
        {
            button.target.spriteName = "button_sidebar_grey";
        }
    }
    public void UpdateData(SideButtonDataVO sdvo)
    {
        // An empty sprite keeps the current icon. contextKey takes priority over dirextText, and
        // when both are empty the label text is left unchanged.
        if (!string.IsNullOrEmpty(sdvo.sprite))
        {
            icon.spriteName = sdvo.sprite;
            icon.MakePixelPerfect();
        }
        if (!string.IsNullOrEmpty(sdvo.contextKey))
        {
            context.text = DataStr.getString(sdvo.contextKey);
        }
        else if (!string.IsNullOrEmpty(sdvo.dirextText))
        {
            context.text = sdvo.dirextText;
        }
    }

    public void UpdateText(string t)
    {
        if (!string.IsNullOrEmpty(t))
        {
            context.text = t;
        }
    }

    public void SetIconGray(SideButtonGrayVO sdvo)
    {
        string msg = sdvo.isGray ? "gray" : "normal";
        HDebug.Log(sdvo.tag + " to be " + msg + " ============== \n");
        SetEnabled(!sdvo.isGray);

        string curIconName = icon.spriteName;
        // The suffix is added or removed only when needed, so 'shop' becomes 'shop_grey' once and
        // goes back to 'shop'. Replace removes every '_grey' in the name, not just the final one.
        if (sdvo.isGray && !curIconName.EndsWith(mSuffix))
        {
            icon.spriteName = curIconName + mSuffix;
        }
        if (!sdvo.isGray && curIconName.EndsWith(mSuffix))
        {
            icon.spriteName = curIconName.Replace(mSuffix, string.Empty);
        }

    }

    public void ShowEffect(bool show, string effectName)
    {
        if (eo == null)
        {
            // Falls back to this GameObject's EffectObject when SetContent cached none.
            eo = gameObject.GetComponent<EffectObject>();
        }

        // reassign effectname to ensure the right effect is playing.
        if (!string.IsNullOrEmpty(effectName))
            eo.effectName = effectName;

        // Play and Stop are called only when eo.Live differs from the wanted state.
        if (show)
        {
            if (!eo.Live)
                eo.Play();
        }
        else
        {
            if (eo.Live)
                eo.Stop();
        }
    }

    public void SetTipContent(SideButtonTipVO vo)
    {
        // Nothing happens when no tip was created (needTip was never 1). Tip types other than
        // Point and New leave the tip unchanged.
        if (tip != null)
        {
            if (vo.type == SideButtonTipVO.Type.Point)
            {
                tip.SetContent(vo.points);
            }
            else if (vo.type == SideButtonTipVO.Type.New)
            {
                tip.SetContent(DataStr.getString("SystemMsg.new"));
            }
        }
    }

    public void ShowTip(bool bshow)
    {
        if (tip != null)
        {
            tip.gameObject.SetActive(bshow);
        }
    }
}

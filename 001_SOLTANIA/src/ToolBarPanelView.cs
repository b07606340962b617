/*
 * The sidebar toolbar. SetContent reuses or creates ToolBarTemplate buttons under the draggable
 * train, fills them from ToolBarItemVO data and stacks them by position × spacing. Tag-based
 * methods find buttons through data.tag to enable, show, relabel, grey, tip or add effects to
 * them. ShowMenuByTag also hides whatever tag last held the same position slot. MoveUp and
 * MoveDown play slide animations behind a protection collider. OnAniEnd clears the collider,
 * scrolls to a pinged button and queues sideBarShown or sideBarHidden for Update to send. Button
 * clicks surface as clickHandler events carrying a module name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

#region Struct & Vo & SubView

public class ToolBarPanelView : MonoBehaviour
{
    /// <summary>
    /// Overwritten in Start, so the inspector value only matters before Start runs.
    /// </summary>
    public float spacing = 160f;
    public float distFromTopScreen = 200f;
    private List<ToolBarTemplate> toolList = new List<ToolBarTemplate>();
    /// <summary>
    /// Start divides the height left below the header by this number of button slots.
    /// </summary>
    public float showToolbarCount = 4.5f;

    /// <summary>
    /// Exclusive upper key of the slots pre-filled in currentButtonsTag (−20 to 59). This covers
    /// item positions from −2.0 to 5.9 once they are scaled by 10.
    /// </summary>
    private const int MAX_BUTTONS_NUM = 60;

    public ToolBarTemplate template;
    public UIDraggablePanel train;
    public UILabel userGems;
    public GameObject btnBuyMore;
    public GameObject btnSodaIcon;
    public GameObject railWayObj;
    public GameObject headStore;
    public BoxCollider dragCollider;

    private TweenPosition ani;
    public Animation aniBar;
    private bool bShown = false;
    private int nCount;
    /// <summary>
    /// Name of the notification waiting to be sent; Update sends it two frames on and then clears
    /// it.
    /// </summary>
    private string aniEndCommand;

    /// <summary>
    /// Item position to scroll to once the next animation ends; MoveUpButton only acts on values
    /// above 2.5.
    /// </summary>
    private float pingPosition;

    /// <summary>
    /// Maps a position slot, (int)(position × 10), to the tag currently shown there; an empty
    /// string marks a free slot.
    /// </summary>
    private Dictionary<int, string> currentButtonsTag;

    private UIEventListener.VoidDelegate AnimEndCallback;

    public event EventHandler<SimpleEventArgs> clickHandler;
    private void Start()
    {
        int visibleHeight = 640;
        // Treats 640 as the fixed UI height. With distFromTopScreen 200, a header scale.y of 80
        // and 4.5 slots, spacing = (640 − 200 − 80) / 4.5 = 80.
        spacing = (visibleHeight - distFromTopScreen - headStore.transform.localScale.y) / showToolbarCount;
        userGems.alpha = 0f;
        CalcClipRange();
    }
    /// <summary>
    /// Keeps the clip centre x and width z. It sets the height to h = screenHeight + old y and the
    /// centre y to −h/2, so the clip area spans from the panel origin downward. Screen height 640
    /// and old y 0 give h = 640, centre −320.
    /// </summary>
    private void CalcClipRange()
    {
        float x = train.panel.clipRange.x;
        float y = train.panel.clipRange.y;
        float h = UIRoot.screenHeight + y;
        y = -h / 2f;
        float z = train.panel.clipRange.z;
        train.panel.clipRange = new Vector4(x, y, z, h);
    }
    private void Awake()
    {
        ani = GetComponentInChildren<TweenPosition>();
    }


    private void Update()
    {
        if (!string.IsNullOrEmpty(aniEndCommand))
        {
            // Sends on the second Update call after aniEndCommand is set, then resets the counter
            // for the next animation.
            if ((++nCount) == 2)
            {
                nCount = 0;
                ApplicationFacade.Instance.SendNotification(aniEndCommand);
                aniEndCommand = null;
            }
        }
    }

    public void UpdateGems(int gems)
    {
        userGems.text = gems.ToString();
    }

    public void SetContent(ToolBarItemVO[] data)
    {
        // Every call frees all position slots. Any tag state from ShowMenuByTag is lost and
        // rebuilt only by later calls.
        if (currentButtonsTag == null)
        {
            currentButtonsTag = new Dictionary<int, string>();
        }
        for (int i = -20; i < MAX_BUTTONS_NUM; i++)
        {
            currentButtonsTag[i] = string.Empty;
        }

        if (data == null)
        {
            // Null data hides every button and leaves out the reset of the ping and the Reposition
            // below.
            CreateTools(0);
            return;
        }
        CreateTools(data.Length);

        for (int i = 0; i < data.Length; i++)
        {
            ToolBarTemplate tList = toolList[i];
            tList.gameObject.SetActive(true);
            // Each reused button is reset to enabled with its tip hidden before it is refilled, so
            // state from earlier data does not carry over.
            tList.SetEnabled(true);
            tList.ShowTip(false);
            tList.SetContent(data[i]);

        }
        pingPosition = 0f;
        Reposition();
    }

    public void EnableMenuByTag(string tag, bool on)
    {
        foreach (ToolBarTemplate tList in toolList)
        {
            if (tList.data != null && tList.data.tag == tag)
            {
                tList.SetEnabled(on);
            }
        }
    }

    public void ShowMenuByContext(string tag, string context)
    {
        SetMenuItemVisable(tag, context, true);
    }

    /// <summary>
    /// Matches both tag and context. Unlike ShowMenuByTag, it leaves currentButtonsTag untouched.
    /// </summary>
    private void SetMenuItemVisable(string tag, string context, bool value = true)
    {
        foreach (ToolBarTemplate tList in toolList)
        {
            if (tList.data != null && tList.data.tag == tag && tList.data.context == context)
            {
                tList.gameObject.SetActive(value);
            }
        }
    }

    public void HideMenuByContext(string tag, string context)
    {
        SetMenuItemVisable(tag, context, false);
    }

    /// <summary>
    /// Showing claims the button's slot p, first hiding any other tag that held it by recursing
    /// with on false and pos p. For example, a position 1.5 item uses slot 15. Hiding with pos −1
    /// hides every matching button, while pos ≥ 0 hides only the one in that slot and stops there.
    /// </summary>
    public void ShowMenuByTag(string tag, bool on, int pos = -1)
    {
        foreach (ToolBarTemplate tList in toolList)
        {
            if (tList.data != null && tList.data.tag == tag)
            {
                int p = (int)(tList.data.position * 10.0f);
                if (on)
                {
                    if (currentButtonsTag[p] != string.Empty && tag != currentButtonsTag[p])
                    {
                        ShowMenuByTag(currentButtonsTag[p], false, p);
                    }
                    tList.gameObject.SetActive(true);
                    currentButtonsTag[p] = tag;
                }
                else
                {
                    if (pos == -1 || pos == p)
                    {
                        tList.gameObject.SetActive(false);
                        currentButtonsTag[p] = string.Empty;
                        if (pos >= 0) { break; }
                    }
                }

            }
        }
    }

    public void UpdateMenu(SideButtonDataVO sdvo)
    {
        foreach (ToolBarTemplate tList in toolList)
        {
            if (tList.data != null && tList.data.tag == sdvo.tag)
            {
                tList.UpdateData(sdvo);
            }
        }
    }

    public void UpdateIconByTag(string tag, string spName)
    {
        foreach (ToolBarTemplate tList in toolList)
        {
            if (tList.data != null && tList.data.tag == tag)
            {
                tList.icon.spriteName = spName;
            }
        }
    }

    public void ShowEffectByEffectTag(SideButtonEffectVO vo)
    {
        foreach (ToolBarTemplate tList in toolList)
        {
            if (tList.data != null && tList.data.effectName == vo.effectTag)
            {
                tList.ShowEffect(vo.show, vo.effectName);
            }
        }
    }

    public void SetIconGrayByTag(SideButtonGrayVO sdvo)
    {
        foreach (ToolBarTemplate tList in toolList)
        {
            if (tList.data != null && tList.data.tag == sdvo.tag)
            {
                tList.SetIconGray(sdvo);
            }
        }
    }

    public void ShowTip(bool bshow ,string tag = "")
    {
        foreach (ToolBarTemplate tList in toolList)
        {
            if (tList != null)
            {
                // An empty tag applies the change to every button.
                if (tag == string.Empty || tList.data.tag == tag)
                {
                    tList.ShowTip(bshow);
                }
            }
        }
    }

    public void SetTipByTag(SideButtonTipVO tvo)
    {
        foreach (ToolBarTemplate tList in toolList)
        {
            if (tList.data != null && tList.data.tag == tvo.tag)
            {
                tList.SetTipContent(tvo);
            }
        }
    }

    /// <summary>
    /// Takes the first button whose moduleName matches and scrolls to it at once through
    /// MoveUpButton. Returns its GameObject, or null when none matches.
    /// </summary>
    public GameObject PingMenuByName(string name)
    {
        foreach (ToolBarTemplate tList in toolList)
        {
            if (tList.data.moduleName == name)
            {
                pingPosition = tList.data.position;
                MoveUpButton();
                return tList.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Restores the bar to full scale and refills it before resetting the train scroll. The
    /// protection collider and its 1.5 s fallback then cover aniSidebarUp.
    /// </summary>
    public void MoveUp(ToolBarItemVO[] data)
    {
        //set state before set content
        userGems.alpha = 1.0f;
        aniBar.transform.localScale = Vector3.one;
        SetContent(data);
        
        train.ResetPosition();

        SetProtectionCollider(true);

        aniBar.Play("aniSidebarUp");
        EnableColliders(true);
    }

    /// <summary>
    /// bNow collapses the bar to zero scale at once, with no animation, and cb is ignored.
    /// Otherwise cb is kept for OnAniEnd and aniSidebarDown plays. Either way every button loses
    /// its Escape response, and all colliders under the train are disabled.
    /// </summary>
    public void MoveDown(bool bNow,  UIEventListener.VoidDelegate cb = null)
    {
        if (bNow == true)
        {
            aniBar.transform.localScale = Vector3.zero;
        }
        else
        {
            AnimEndCallback = cb;

            SetProtectionCollider(true);

            aniBar.Play("aniSidebarDown");
        }

        foreach (ToolBarTemplate tList in toolList)
        {
            tList.SetResponseButton(false);
        }
        EnableColliders(false);
    }

    public void SetBuyMore(bool flag = true)
    {
        btnBuyMore.SetActive(flag);
    }

    public void SetSodaIconVisibility(bool flag = true)
    {
    }

    public void ShowPanel(bool flag, bool bNow = false)
    {
        // Only records the flag; OnAniEnd reads it to choose between sideBarShown and
        // sideBarHidden.
        bShown = flag;
    }

    private void EnableColliders(bool flag = true)
    {
        BoxCollider[] bca = train.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider bc in bca)
        {
            bc.enabled = flag;
        }
    }

    /// <summary>
    /// Grows toolList to max buttons but never shrinks it. All buttons are moved to the origin and
    /// hidden, and SetContent then activates the first max of them. The drag collider is off when
    /// there is nothing to show.
    /// </summary>
    private void CreateTools(int max)
    {
        dragCollider.enabled = max > 0;
        for (int i = toolList.Count; i < max; i++)
        {
            ToolBarTemplate tList = Instantiate(template) as ToolBarTemplate;
            tList.transform.parent = train.transform;
            tList.transform.localScale = new Vector3(1f, 1f, 1f);
            tList.transform.localPosition = new Vector3(0f, -1000f, -1f);
            // Each new button's clicks route through OnItemClick.
            tList.clickHandler += OnItemClick;
            toolList.Add(tList);
        }

        foreach (ToolBarTemplate tList in toolList)
        {
            tList.transform.localPosition = new Vector3(0f, 0f, 0f);
            tList.gameObject.SetActive(false);
        }
    }

    private void OnItemClick(object sender, EventArgs args)
    {
        ToolBarTemplate tlt = sender as ToolBarTemplate;
        if (tlt != null && tlt.data != null && clickHandler != null)
        {
            // A button without a moduleName opens module_home.
            string moduleName = string.IsNullOrEmpty(tlt.data.moduleName) ? "module_home" : tlt.data.moduleName;
            clickHandler(this, new SimpleEventArgs(moduleName));
        }
    }

    /// <summary>
    /// Stacks buttons downward at y = −position × spacing − header scale.y; position 2 with spacing
    /// 80 and header 80 gives y = −240. Items with a negative position stay at the origin where
    /// CreateTools put them.
    /// </summary>
    private void Reposition()
    {
        foreach (ToolBarTemplate tList in toolList)
        {
            ToolBarItemVO vo = tList.data;
            if (vo != null && vo.position >= 0)
            {
                tList.transform.localPosition = new Vector3(0f, -vo.position * spacing - headStore.transform.localScale.y, -1f);
            }
        }

    }

    /// <summary>
    /// Runs when called from outside or from ManualEndAnim after 1.5 s. StopCoroutine cancels a
    /// pending fallback so the end is not handled twice, and the callback is cleared after use so
    /// it fires once.
    /// </summary>
    public void OnAniEnd()
    {
        if (bShown)
        {
            aniEndCommand = "sideBarShown";
        }
        else
        {
            aniEndCommand = "sideBarHidden";
        }

        SetProtectionCollider(false);

        StopCoroutine("ManualEndAnim");
        MoveUpButton();

        if (AnimEndCallback != null)
        {
            AnimEndCallback(this.gameObject);
            AnimEndCallback = null;
        }
    }

    /// <summary>
    /// Scrolls only when the target lies beyond 2.5 slots, by the excess × spacing: position 4 with
    /// spacing 80 moves the train up 120. The ping is cleared only when a move happens.
    /// </summary>
    public void MoveUpButton()
    {
        if (pingPosition > 2.5f)
        {
            train.MoveRelative(new Vector3(0, (pingPosition - 2.5f) * spacing, 0));
            pingPosition = 0;
        }
    }

    private void SetProtectionCollider(bool bSet)
    {
        BoxCollider protectionBox = gameObject.GetComponent<BoxCollider>();
        // Without a BoxCollider on this object, neither the protection nor the fallback timer
        // runs, so OnAniEnd depends on being called from outside.
        if (protectionBox != null)
        {
            protectionBox.enabled = bSet;
            if (bSet)
                StartCoroutine("ManualEndAnim");
        }
    }

    /// <summary>
    /// Fallback: after 1.5 s it stops aniSidebarDown and forces OnAniEnd, so the end handling still
    /// runs without an outside call.
    /// </summary>
    private IEnumerator ManualEndAnim()
    {
        yield return new WaitForSeconds(1.5f);

        aniBar.Stop("aniSidebarDown");
        OnAniEnd();
        yield return null;
    }
}

#endregion

/*
 * Builds the gift box list. SetContent destroys the previous rows, creates one GiftBoxItem per
 * gift under itemTable and indexes them by giftGid in buttonState. It then shows the deadline,
 * gold, friend points and a current/max gift counter. SetResult disables the rows whose gids were
 * claimed, lowers the counter and sends "module_chest_gift" when the result carries chest
 * contents. itemList and buttonState are cleared and refilled together, so they stay in step. The
 * three clicked buttons each raise a confirmation text.
 */
using System.Collections.Generic;
using UnityEngine;

public class GiftBoxView : MonoBehaviour
{
    public GiftBoxItem itemPrefab;

    public UITable itemTable;
    public UILabel goldCount;
    public UILabel fpCount;
    public UILabel giftsCount;

    /// <summary>
    /// Gifts still counted as listed; SetResult lowers it and clamps it at 0.
    /// </summary>
    private int currGiftsCount = 0;
    private int maxGiftsCount = 0;
    public UIDraggablePanel iDragPanel;

    public GameObject clicked1;
    public GameObject clicked2;
    public GameObject clicked3;

    public UILabel deadlineLabel;

    public List<GameObject> itemList = new List<GameObject>();

    /// <summary>
    /// Keyed by giftGid; SetResult looks rows up here to disable them, and IsAllResultClaimed walks
    /// every entry.
    /// </summary>
    public Dictionary<int, GiftBoxItem> buttonState = new Dictionary<int, GiftBoxItem>();

    void Awake()
    {
        if (clicked1 != null)
        {
            UIEventListener.Get(clicked1).onClick = OnClick1;
        }

        if (clicked2 != null)
        {
            UIEventListener.Get(clicked2).onClick = OnClick2;
        }

        if (clicked3 != null)
        {
            UIEventListener.Get(clicked3).onClick = OnClick3;
        }
    }

    public void SetContent(GiftBoxVO boxVO, GiftBoxItem.ClaimClick callBack)
    {
        buttonState.Clear();
        foreach (GameObject obj in itemList)
        {
            // DestroyImmediate removes old rows at once, so they are no longer children when
            // Reposition lays out the new ones; Destroy would leave them in place until the end of
            // the frame.
            DestroyImmediate(obj);
        }
        itemList.Clear();

        foreach (GiftBoxItemVO giftVO in boxVO.gifts)
        {
            GiftBoxItem giftItem = Instantiate(itemPrefab) as GiftBoxItem;
            giftItem.transform.parent = itemTable.gameObject.transform;
            giftItem.transform.localPosition = new Vector3(0, 0, 0);
            giftItem.transform.localScale = new Vector3(1, 1, 1);
            giftItem.SetContent(giftVO, callBack);
            giftItem.onClaimClick = callBack;
            itemList.Add(giftItem.gameObject);
            // Dictionary.Add throws on a repeated key, so the gift ids within one box must be
            // distinct.
            buttonState.Add(giftVO.giftGid, giftItem);
        }
        itemTable.Reposition();

        if (boxVO != null && boxVO.deadline != null)
        {
            // Only the text before the first space of deadline is shown, wrapped in NGUI red
            // colour tags; for example "abc def" becomes "[ff0000]abc[-]".
            deadlineLabel.text = DataStr.getString("treasury.desc", "[ff0000]" + boxVO.deadline.Split(' ')[0] + "[-]");
        }
        else
        {
            deadlineLabel.text = string.Empty;
        }

        UpdatePlayerInfo();

        currGiftsCount = boxVO.gifts.Length;
        maxGiftsCount = boxVO.maxGift;
        giftsCount.text = currGiftsCount + "/" + maxGiftsCount;
        if (iDragPanel != null)
        {
            iDragPanel.ResetPosition();
        }
    }

    public void UpdatePlayerInfo()
    {
        goldCount.text = PlayerInfoProxy.GetPlayerInfo().gold.ToString();
        fpCount.text = PlayerInfoProxy.GetPlayerInfo().friendPoint.ToString();
    }

    public void SetResult(GiftBoxResultVO result)
    {
        foreach (int gid in result.gifts)
        {
            if (buttonState.ContainsKey(gid))
            {
                buttonState[gid].SetDisable();
            }
        }
        SetChestGiftItem(result);
        // The counter is clamped at 0; for example, a current count of 5 and a result listing 7
        // gids gives -2, which is stored as 0.
        currGiftsCount -= result.gifts.Length;
        if (currGiftsCount < 0)
        {
            currGiftsCount = 0;
        }
        giftsCount.text = currGiftsCount + "/" + maxGiftsCount;
    }

    public bool IsAllResultClaimed()
    {
        foreach (int key in buttonState.Keys)
        {
            if (!buttonState[key].IsClaimed())
            {
                return false;
            }
        }
        return true;
    }

    private void SetChestGiftItem(GiftBoxResultVO result)
    {
        // A null or empty chest array means there is nothing to hand to the chest-gift module.
        if (result.chest == null || result.chest.Length <= 0) return;
        ApplicationFacade.Instance.SendNotification("module_chest_gift",result); 
    }

    private void AddChestContent(GiftBoxResultVO result, string formChestName)
    {
        // Appends chest items as already-disabled rows tagged with the chest name, then relayouts
        // the table and scrolls to the end.
        GiftBoxItemVO[] chestItems = result.chest;

        foreach (GiftBoxItemVO giftVO in chestItems)
        {

            GiftBoxItem giftItem = Instantiate(itemPrefab) as GiftBoxItem;
            giftItem.transform.parent = itemTable.gameObject.transform;
            giftItem.transform.localPosition = new Vector3(0, 0, 0);
            giftItem.transform.localScale = new Vector3(1, 1, 1);
            giftVO.from = formChestName; 
            giftItem.SetContent(giftVO, null);
            itemList.Add(giftItem.gameObject);
            giftItem.SetDisable();
            // The do-while raises the gid at least once, then keeps going until it is unused; for
            // keys {10, 11} and giftGid 10 it tries 11, then stores 12. This also changes the
            // giftVO itself.
            do
            {
                giftVO.giftGid++;
            } while (buttonState.ContainsKey(giftVO.giftGid));

            buttonState.Add(giftVO.giftGid, giftItem);
        }
        itemTable.Reposition();
        ScrollPanelToBottom();
    }

    private void ScrollPanelToBottom()
    {
        updateScrollPanelBounds();

        // clipRange.w is the visible height; content is scrolled only when the bounds are taller
        // than that.
        float panelHeight = iDragPanel.panel.clipRange.w;
        float bound = iDragPanel.bounds.size.y;

        if (bound > panelHeight)
        {
            iDragPanel.ResetPosition();

            // For example, bounds 900 tall, clip height 600 and clip y 0 give a lift of 300 + 0 +
            // 300 = 600, applied after ResetPosition.
            float lift = bound - panelHeight;
            lift = iDragPanel.panel.clipRange.y + iDragPanel.panel.clipRange.w / 2 + lift;
            iDragPanel.MoveRelative(new Vector3(0, lift));
        }
    }

    public void OnHomeClick()
    {
        ApplicationFacade.Instance.SendNotification("menu_option_go_home");
    }
    /// <summary>
    /// Rebuilds the drag bounds from the measured child widget height plus offset, never smaller
    /// than the clip height. The centre sits at -height/2 so the content extends down from the
    /// panel's origin. Nothing happens while the object is inactive.
    /// </summary>
    private void updateScrollPanelBounds(int offset = 0)
    {
        if (gameObject.activeSelf)
        {
            var bound = iDragPanel.bounds.size;
            var center = iDragPanel.bounds.center;
            var height = 0.0F;
            if (iDragPanel.transform.childCount == 0)
            {
                height = 0;
            }
            else
            {
                height = NGUIMath.CalculateRelativeWidgetBounds(iDragPanel.transform).size.y + offset;
            }

            // For example, children 400 tall in a 600-high clip give bound.y 600 and center.y
            // -300.
            if (height < iDragPanel.panel.clipRange.w)
            {
                bound.y = iDragPanel.panel.clipRange.w;
            }
            else
            {
                bound.y = height;
            }

            center.y = -bound.y / 2.0F;

            iDragPanel.bounds = new Bounds(center, bound);
        }
    }

    public void OnClick1(GameObject obj)
    {
        ConfirmationVO vc = new ConfirmationVO(DataStr.getString("chrome.gold.confirmation"), string.Empty, 1);
        ApplicationFacade.Instance.SendNotification("showConfirmation", vc);
    }

    public void OnClick2(GameObject obj)
    {
        ConfirmationVO vc = new ConfirmationVO(DataStr.getString("chrome.charm.confirmation"), string.Empty, 1);
        ApplicationFacade.Instance.SendNotification("showConfirmation", vc);
    }

    public void OnClick3(GameObject obj)
    {
        ConfirmationVO vc = new ConfirmationVO(DataStr.getString("chrome.inventorySpace.confirmation"), string.Empty, 1);
        ApplicationFacade.Instance.SendNotification("showConfirmation", vc);
    }

}

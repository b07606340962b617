/*
 * Builds the subscription reward calendar. SetContent titles it from the item id, rebuilds the
 * grid with one SubscriptionRewardItem per reward and schedules entry animations. It then
 * positions the draggable panel. First misses animate at 0.7 s. A first get waits until 2.5 s when
 * an earlier reward in the list was a first miss, so the miss plays before the claim. Seven or
 * fewer items are centred with dragging off. Longer lists scroll so that today sits near the left.
 */
using UnityEngine;

public class SubscriptionRewardView : MonoBehaviour
{

    public UILabel title;
    public UILabel desc1;
    public SubscriptionRewardItem itemPrefab;
    public UIGrid itemGrid;
    public UIDraggablePanel dragPanel;
    public UIImageButton btn_close;

    public System.Action closeCallback;

    private SubscriptionRewardVO data;
    

    void Start()
    {
        // Routes the close button's click to OnCloseClick by method name.
        PrideRo.Utils.BindButtonClickEvent(btn_close.gameObject, "OnCloseClick", this.gameObject);
    }

    public void OnCloseClick()
    {
        closeCallback();
    }
    
    private void clearGrid()
    {
        // Children are copied to an array first, because detaching them changes childCount and
        // child indices.
        GameObject[] childs = new GameObject[itemGrid.transform.childCount];
        for (int i = 0; i < itemGrid.transform.childCount; i++)
        {
            childs[i] = itemGrid.transform.GetChild(i).gameObject;
        }

        foreach (GameObject go in childs)
        {
            // Detaching before Destroy removes each item from the grid at once, since Destroy only
            // takes effect at the end of the frame.
            go.transform.parent = null;
            Destroy(go);
        }
    }

    /// <summary>
    /// Marks only the last reward as today and as FirstGet. It needs at least one reward, because
    /// it indexes rewards.Length - 1.
    /// </summary>
    public void processDebugData()
    {
        for (int i = 0; i < data.rewards.Length; i++)
        {
            data.rewards[i].isToday = false;
        }

        data.rewards[data.rewards.Length - 1].isToday = true;
        data.rewards[data.rewards.Length - 1].status = SubscripitonRewardItemStatus.FirstGet;
    }

    public void SetContent(SubscriptionRewardVO content)
    {
        data = content;

        RewardItemVO supRewardData = new RewardItemVO();
        supRewardData.type = 1;
        supRewardData.subtype = data.itemId;
        supRewardData.fixData();

        title.text = supRewardData.fix_name;
        desc1.text = DataStr.getString("mysteryBox.tip.daysLeft",data.daysLeft);

        clearGrid();

        int totalItems = data.rewards.Length;
        bool hasMissedOne = false;
        for (int i = 0; i < data.rewards.Length; i++)
        {
            SubscriptionRewardItem item = Instantiate(itemPrefab) as SubscriptionRewardItem;
            item.transform.parent = itemGrid.transform;
            item.transform.localPosition = new Vector3(0, 0, 0);
            item.transform.localScale = new Vector3(1, 1, 1);
            // Zero-padded names (0000, 0001, …) keep day order if the grid sorts children by name.
            item.name = i.ToString("D4");
            item.SetContent(data.rewards[i]);

            if (data.rewards[i].status == SubscripitonRewardItemStatus.FirstMiss)
            {
                hasMissedOne = true;
                item.startAnimate(0.7f);
            }
            if (data.rewards[i].status == SubscripitonRewardItemStatus.FirstGet)
            {
                if (hasMissedOne)
                {
                    item.startAnimate(2.5f);
                }
                else
                {
                    item.startAnimate(0.7f);
                }
            }
        }

        //re position the grid, ensure left alignment;
        itemGrid.repositionNow = true;
        float gridWidth = itemGrid.cellWidth;
        // Example: 5 items shift right by cellWidth × (7 − 5) / 2, which is one cell, so they sit
        // centred in a seven-cell window.
        if(data.rewards.Length <= 7){
            //center the grid
            itemGrid.transform.localPosition = new Vector3(0, itemGrid.transform.localPosition.y, itemGrid.transform.localPosition.z);
            dragPanel.ResetPosition();
            dragPanel.enableDrag = false;
            dragPanel.MoveRelative(new Vector3(gridWidth * ((7 - data.rewards.Length) / 2f), 0f, 0f));
        }
        else{
            //locate panel
            dragPanel.enableDrag = true;
            int today = findTodayIndex();
            // Clamps today's index so it sits third from the left without scrolling past either
            // end. With 10 items, index 1 becomes 2 (no move). Index 8 becomes 10 − 1 − 4 = 5,
            // which moves 3 cells and shows items 3–9.
            if(today < 2){
                today = 2;
            }
            else if(totalItems - 1 - today < 4){
                today = totalItems - 1 - 4;
            }
            
            float move = today -2;
            dragPanel.ResetPosition();
            dragPanel.MoveRelative(new Vector3(- gridWidth * move, 0f, 0f));
        }
    }

    /// <summary>
    /// Converts the first today item's 1-based day into a grid index, which assumes the days run
    /// 1..n in list order. Returns 0 when no item is marked today.
    /// </summary>
    private int findTodayIndex()
    {
        foreach (SubscriptionRewardItemVO item in data.rewards)
        {
            if (item.isToday == true)
            {
                return item.day - 1;
            }
        }
        return 0;
    }

    // Update is called once per frame
    void Update()
    {

    }
    
}

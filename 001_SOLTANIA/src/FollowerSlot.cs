/*
 * Manages a scrollable three-column grid of TrashCard cells that holds up to 30 chosen cards,
 * along with the card-count and total-cost labels. Adding a card fills the first empty cell or
 * creates one, then appends a row of empty cells once every cell is filled. Deleting empties a
 * cell, may drop a spare empty row, and moves the remaining cards toward the front. After an add
 * or a non-forced delete, moveTo may start a scroll that Update plays out over several frames,
 * sharing remainY, moveOffset and the frame counters. cardNum and totalCost change only through
 * UpdateInfo.
 */
using System.Collections.Generic;
using UnityEngine;

public class FollowerSlot : MaskSlot
{
    /// <summary>
    /// Upper bound on filled cells; AddCard and isCardFull refuse cards at this count, and
    /// fixNullItem never grows the grid past it.
    /// </summary>
    private const int MAX_CARD = 30;

    public TrashCard template;
    public UIGrid grid;
    public UILabel lb_cardNum;
    public UILabel lb_totalCost;
    public UISprite bg;
    public UIDraggablePanel dragPanel;
    private bool bMoveUp = false;
    private int nFrameCount = 0;
    private int nMaxFrame = 8;

    /// <summary>
    /// Size of one scroll step per frame; moveOffset holds the signed step actually applied.
    /// </summary>
    private float MOVE_OFFSET = 16;
    private float moveOffset = 16f;
    private float BASEY;
    private float destY;

    private int cardNum = 0;
    private int totalCost = 0;
    private TweenPosition tpos;

    private Vector4 clipRange;
    private Vector3 localPos;

    void Awake()
    {
        // Captures the panel's starting y, clip range and position, so _AutoScroll can measure
        // rows from BASEY and ResetPos can restore them after Clear.
        BASEY = dragPanel.transform.localPosition.y;
        clipRange = dragPanel.GetComponent<UIPanel>().clipRange;
        localPos = dragPanel.transform.localPosition;

        // Starts with two empty rows of three placeholder cells, the minimum the grid keeps; Clear
        // trims the grid back to these six.
        addNullItem(6);
    }

    void ResetPos()
    {
        dragPanel.GetComponent<UIPanel>().clipRange = clipRange;
        dragPanel.transform.localPosition = localPos;
    }

    void OnEnable()
    {
        // Shows the click mask each time the slot is enabled; MaskSlot calls SetActive(true) to
        // hide it when the mask is clicked.
        SetActive(false);        
    }


    protected void moveTo(float y)
    {
        Vector3 v = dragPanel.transform.localPosition;
        // remainY is shared with Update, which uses it up frame by frame.
        remainY = Mathf.Abs(y - v.y);

        // Distances under 80% of a row are ignored, so small offsets start no scroll.
        if (remainY < grid.cellHeight * 0.8)
        {
            return;
        }

        moveOffset = Mathf.Abs(MOVE_OFFSET);
        // Rounds the distance to whole steps: for remainY 100 and a step of 16, (int)(100 - 8) /
        // 16 + 1 = 5 + 1 = 6 frames.
        nMaxFrame = (int)(remainY - moveOffset/2)/(int)moveOffset+1;
        nFrameCount = 0;
        // A target below the current y makes the step negative; both branches set bMoveUp, the
        // flag Update checks before it runs the animation in either direction.
        if (y - v.y < 0)
        {
            bMoveUp = true;
            moveOffset = -moveOffset;            
        }
        else
        {
            bMoveUp = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (bMoveUp)
        {
            // Runs nMaxFrame steps, then clears the flag and the counter so the next moveTo starts
            // fresh.
            if (nFrameCount++ < nMaxFrame)
            {
                remainY += moveOffset;
                // When the remaining distance falls below one full step, the step becomes remainY
                // with the current step's sign, so the last move is partial.
                if (remainY < MOVE_OFFSET)
                {
                    moveOffset = remainY*moveOffset/Mathf.Abs(moveOffset);
                }
                dragPanel.MoveRelative(new Vector2(0,moveOffset));
            }
            else
            {
                bMoveUp = false;
                nFrameCount = 0;
            }
        }
    }

    protected float remainY;

    // business logic
    public bool isCardFull()
    {
        // The slot counts as full once the count reaches MAX_CARD.
        return cardNum >= MAX_CARD;
    }

    private TrashCard _AddCard(DeckItemVO vo, bool force = false)
    {
        // Reuses the first cell whose data is null; force skips the search, so addNullItem always
        // creates a new placeholder even when empty cells exist.
        TrashCard card = getNullDataItem();
        if (force || card == null)
        {
            // New cells go under the grid with unit scale and zero position, so the grid's
            // repositioning can lay them out.
            card = Object.Instantiate(template) as TrashCard;
            card.transform.parent = grid.transform;
            card.transform.localScale = new Vector3(1, 1, 1);
            card.transform.localPosition = new Vector3(0, 0, 0);
        }
        card.SetContent(vo);
        return card;
    }

    private void _AutoScroll(bool down = true)
    {
        // Rows are three cells wide, so index / 3 gives a row, and the target is BASEY plus one
        // row less than that. Scrolling back after a delete with 9 cells: (9 - 1) / 3 - 1 = 1 row
        // past BASEY.
        int num = grid.transform.childCount;

        if (!down)
        {
            destY = ((num - 1)/3 - 1)*grid.cellHeight + BASEY;
            moveTo(destY);
            return;
        }

        // When adding, a scroll starts only once the grid has grown past its first two rows; for
        // cardNum 7 the target is 7 / 3 - 1 = 1 row past BASEY.
        if (num > 6)
        {
            destY = (cardNum/3 - 1)*grid.cellHeight + BASEY;
            moveTo(destY);
        }
    }

    public bool AddCard(DeckItemVO vo, int cost = 0)
    {
        // Refuses null or a full slot without touching any state, and returns false.
        if (cardNum >= MAX_CARD || vo == null)
        {
            return false;
        }

        _AddCard(vo, false);

        // Count and cost are updated before fixNullItem, because it reads cardNum to decide
        // whether every cell is now filled.
        UpdateInfo(vo, true, cost);

        fixNullItem(true);

        grid.repositionNow = true;

        _AutoScroll(true);

        return true;
    }

    public void DelCard(TrashCard card, bool force = false, int cost = 0)
    {
        // Placeholder cells carry no data and leave count and cost unchanged.
        if (card.data != null)
        {
            UpdateInfo(card.data, false, cost);            
        }

        // force destroys the cell outright and skips compaction; delNullItem uses this to remove
        // spare placeholders. Detaching the cell first takes it out of the grid's children at
        // once, since Destroy completes later in the frame.
        if (force)
        {
            card.gameObject.transform.parent = null;
            GameObject.Destroy(card.gameObject);
        }
        else
        {
            // Otherwise the cell stays and is emptied. fixNullItem runs while the grid still has
            // its old child count, and sortCards then moves later cards forward into the gap.
            card.SetContent(null);            
            fixNullItem(false);
            sortCards();
            grid.repositionNow = true;

            _AutoScroll(false);
        }
    }

    public void Clear()
    {        
        dragPanel.ResetPosition();        

        int count = grid.transform.childCount;
        // Keeps the first six cells as empty placeholders and destroys each later one; detaching
        // shifts the next sibling into index i, hence i-- and count--.
        for (int i = 0; i < count; i++)
        {
            Transform t = grid.transform.GetChild(i);

            if (i < 6)
            {
                t.GetComponent<TrashCard>().SetContent(null);
            }
            else
            {
                t.parent = null;
                GameObject.Destroy(t.gameObject);
                count--;
                i--;
            }
        }

        // A null vo resets both card count and total cost to zero.
        UpdateInfo(null, false);
        dragPanel.ResetPosition();

        // Restores the clip range and position captured in Awake.
        ResetPos();
    }

    TrashCard getNullDataItem()
    {
        // Scans in grid order and returns the first empty cell, or null when every cell is filled.
        for (int i = 0, n = grid.transform.childCount; i < n; i++)
        {
            Transform t = grid.transform.GetChild(i);
            TrashCard card = t.GetComponent<TrashCard>();
            if (card.data == null)
            {
                return card;
            }
        }

        return null;
    }

    private void fixNullItem(bool cardAdd)
    {
        int num = grid.transform.childCount;
        int delta;

        // After an add, a new row is appended only when the count is a multiple of three and
        // equals the cell count, meaning every cell is filled: at 6 of 6 cells three empty cells
        // are added, and at 30 of 30 Mathf.Min gives zero.
        if (cardAdd && (cardNum%3 == 0) && (cardNum == num))
        {
            delta = Mathf.Min(3, MAX_CARD - num);
            addNullItem(delta);
        }
        else if (!cardAdd && (cardNum%3 == 2) && (cardNum < num) && (num > 6))
        {
            delta = Mathf.Min(3, MAX_CARD - cardNum - 1);
            delNullItem(delta);
        }
    }

    private void sortCards()
    {
        int num = grid.transform.childCount;
        int i = 0;
        // For each empty cell i, the next filled cell after it hands its data to i and becomes
        // empty, so filled cards move forward in their existing order: [A, -, B, -] becomes [A, B,
        // -, -]. The outer loop ends once a search reaches the end, since no filled cell remains
        // past that point.
        for (int j = i + 1; i < num && j < num; i++)
        {
            TrashCard a = getChildItemAt(i);

            if (a.data == null)
            {
                j = i + 1;

                for (; j < num; j++)
                {
                    TrashCard b = getChildItemAt(j);

                    if (b.data != null)
                    {
                        a.SetContent(b.data);
                        b.SetContent(null);

                        break;
                    }
                }
            }            
        }
    }

    public TrashCard getChildItemAt(int i)
    {
        Transform t = grid.transform.GetChild(i);
        TrashCard card = t.GetComponent<TrashCard>();

        return card;
    }


    private void addNullItem(int n)
    {
        for (int i = 0; i < n; i++)
        {
            _AddCard(null, true);
        }
    }

    private void delNullItem(int n)
    {
        // i counts removals, capped at n; each removal detaches a cell, so j-- revisits the same
        // index and num is re-read from the shrunken child list.
        int i = 0;
        for (int j = 0, num = grid.transform.childCount; j < num; j++)
        {
            Transform t = grid.transform.GetChild(j);
            TrashCard card = t.GetComponent<TrashCard>();
            if (card.data == null && i < n)
            {
                j--;
                i++;
                DelCard(card, true);
            }

            num = grid.transform.childCount;
        }
    }

    private void UpdateInfo(DeckItemVO vo, bool isAdd, int cost = 0)
    {

        if (vo == null)
        {            
            // A null vo means a full reset, as Clear uses it; otherwise one card and its cost are
            // added or subtracted.
            cardNum = totalCost = 0;
        }
        else
        {
            if (isAdd)
            {
                ++cardNum;
                totalCost += cost;
            }
            else
            {
                --cardNum;
                totalCost -= cost;
            }
        }

        HDebug.Log("total cost = " + totalCost +"\n");

        grid.repositionNow = true;

        PrideRo.Utils.SetLabel(lb_cardNum, cardNum.ToString());
        lb_totalCost.text = DataStr.getString("common.costgold", totalCost);
    }

    public int getTotalCost()
    {
        return totalCost;
    }

    public int getSelectedNum()
    {
        return cardNum;
    }

    public List<int> getTrashCards()
    {
        // Collects the gid of each filled cell in grid order; after sortCards these cells sit at
        // the front.
        List<int> tcs = new List<int>();
        for (int i = 0, n = grid.transform.childCount; i < n; i++)
        {
            Transform t = grid.transform.GetChild(i);
            TrashCard card = t.GetComponent<TrashCard>();
            if (card != null && card.data != null)
            {
                tcs.Add(card.data.gid);
            }
        }

        return tcs;
    }

    public ClickMask clickMask;

    public override void SetActive(bool flag)
    {
        HDebug.Log("flag is " + flag + "\n");
        if (clickMask != null)
        {
            // Hides the click mask while the slot is active and shows it otherwise.
            clickMask.gameObject.SetActive(!flag);            
        }
    }
}

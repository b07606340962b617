/*
 * Shows coupon rewards as a list of reward items in a grid; the list opens as a masked popup and
 * closes through onCloseClick.
 */
using UnityEngine;
using PrideRo;

public class CouponReward : MonoBehaviour
{
    public UIGrid grid;
    public GameObject rewardPrefab;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void setContent(QuestRewardNewVO[] rs)
    {
        // The grid is emptied before the null check, so a null array leaves an empty list rather
        // than stale rewards.
        Utils.clearAllChild(grid.transform);
        if (rs == null)
        {
            return;
        }

        foreach (QuestRewardNewVO quest in rs)
        {
            GameObject go = Instantiate(rewardPrefab) as GameObject;
            CommonReward cr = go.GetComponent<CommonReward>();
            cr.gameObject.transform.parent = grid.transform;
            cr.gameObject.transform.localScale = Vector3.one;
            cr.gameObject.transform.localPosition = new Vector3(0, 0, -10);
            cr.SetContent(quest);
        }
        // Asks the grid to lay out the new children, since each one was placed at the same local
        // position.
        grid.repositionNow = true;
    }

    public void show()
    {
        gameObject.SetActive(true);
		MainContainer.ShowScreenMask(true, false, false, null, null, 0.6f);
    }

    public void onCloseClick()
    {
        gameObject.SetActive(false);
		MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
    }
}

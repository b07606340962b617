/*
 * Summary row for one squad. It shows the squad's one-based number and its ATK and HP totals. When
 * the squad is locked, it shows a lock icon and a localized tip with the unlock level, and hides
 * the top info and the number. Clicking the edit button raises clickHandler with the squad's
 * index.
 */
using System;
using UnityEngine;
using PrideRo;

public class SquadInfo : MonoBehaviour {

	public UIImageButton editBtn;   /// 卡组编辑按钮
    public UISprite bg;
    public UISprite squadLock;  /// 被锁
    public GameObject leaderBtn;
	public UILabel squadIndex; // 卡组名称
	public UILabel totalATK;
	public UILabel totalHP;

    public GameObject topInfo;
    public GameObject leftInfo;

    public UILabel lockTip; // 被锁时的提示文本

	public int nIndex;   /// 卡组在vo中的索引

    public event EventHandler<SimpleEventArgs> clickHandler;

	#region Mediator methods

	void Awake()
	{
	}

	void Start()
	{
		Utils.BindButtonClickEvent(editBtn.gameObject, "OnEditClick", this.gameObject);
	}

    void OnEnable()
    {
        // The leader button is hidden each time the row is enabled.
        leaderBtn.SetActive(false);
    }

    #endregion

	public void SetIndex(int n)
	{
        nIndex = n;
        squadIndex.text = (n + 1).ToString();
	}

	public void SetInfo(int atk, int hp, bool locked, int unlockLevel)
	{
		totalATK.text = atk.ToString();
		totalHP.text = hp.ToString();
        // The unlock level fills the first placeholder of the deck.locktip.1 string. The tip is
        // set even when the squad is unlocked, but shown only when it is locked.
        lockTip.text = DataStr.getString("deck.locktip.1", new object[] { unlockLevel });
        squadLock.gameObject.SetActive(locked);
        lockTip.gameObject.SetActive(locked);

        topInfo.gameObject.SetActive(!locked);
        squadIndex.gameObject.SetActive(!locked);
	}

	/// type edit callback
	private void OnEditClick()
	{
        if (clickHandler != null)
            clickHandler(this, new SimpleEventArgs(nIndex));
	}
}

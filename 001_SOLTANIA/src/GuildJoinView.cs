/*
 * Every lookup reply goes through SetContent. A reply with nextPage 1 or less empties the list
 * first, and later pages are appended. A see-more row is added at the end only when a page comes
 * back full. Rows report clicks through ClickHappened, which records the selected guild and
 * enables join. Search, see-more and close only notify the action handler. Joining calls
 * GuildProxy itself, then clears the list and reports the join.
 */
using System.Collections.Generic;
using UnityEngine;
using ValnoVia.Core;

/// <summary>
/// The guild list to join from: search by name prefix, one row per guild, "see more" for the next
/// page. The chosen guild is joined at once when it takes anyone, asked for when it needs
/// approval; invite-only guilds cannot be joined from here.
/// </summary>
public class GuildJoinView : MonoBehaviour
{
	public const string AC_SEARCH_BTN_CLICKED = "action_search_btn_clicked";
	public const string AC_REFRESH_PAGE = "action_refresh_page";
	public const string AC_CLOSE_BTN_CLICKED = "action_close_btn_clicked";
	public const string AC_JOIN_BTN_CLICKED = "action_join_btn_clicked";

	/// <summary>
	/// This is both the page size for lookups and the test for showing see more. A page of exactly
	/// 16 guilds gets the row even when nothing follows.
	/// </summary>
	public static int LOOKUP_COUNT = 16;

	public IActionHandler actionHandler;
	public UIInput searchInput;
	public GameObject searchButton;
	public UIImageButton joinButton;
	public GameObject closeButton;
	public UIGrid grid;
	public UIDraggablePanel dragPanel;
	public GuildJoinScrollViewItem itemPrefab;
	public GuildSeemoreItem seemoreItemPrefab;

	public GuildLookupVO vo;
	/// <summary>
	/// Only OnSearchClicked sets this. See-more sends no prefix of its own.
	/// </summary>
	public string lastPrefix = string.Empty;

	private List<GuildJoinScrollViewItem> items = new List<GuildJoinScrollViewItem>();
	private GuildSeemoreItem seemoreItem;
	private GuildItem selected;

	void Start()
	{
		UIEventListener.Get(searchButton).onClick = OnSearchClicked;
		UIEventListener.Get(joinButton.gameObject).onClick = OnJoinClicked;
		UIEventListener.Get(closeButton).onClick = OnCloseClicked;
	}

	public void SetContent(GuildLookupVO lookupVO)
	{
		if (lookupVO == null)
		{
			return;
		}
		// For example, nextPage 1 clears the old rows, while nextPage 2 appends the new rows below
		// the existing ones.
		if (lookupVO.nextPage <= 1)
		{
			ClearJoinList();
		}
		vo = lookupVO;
		// The old see-more row is removed before appending, so at most one exists and it always
		// ends up last.
		ClearSeemoreItem();
		if (vo.guilds != null)
		{
			foreach (GuildItem guild in vo.guilds)
			{
				if (guild == null)
				{
					continue;
				}
				GuildJoinScrollViewItem item = Instantiate(itemPrefab) as GuildJoinScrollViewItem;
				item.name = "guild_" + guild.id;
				item.transform.parent = grid.transform;
				item.transform.localPosition = Vector3.zero;
				item.transform.localScale = Vector3.one;
				// Each row is given this GameObject to report its clicks to.
				item.joinScrollViewManager = gameObject;
				item.SetContent(guild);
				// New rows start unhighlighted, even when their guild matches the current
				// selection.
				item.UnClick();
				items.Add(item);
			}
			if (vo.guilds.Length >= LOOKUP_COUNT)
			{
				seemoreItem = Instantiate(seemoreItemPrefab) as GuildSeemoreItem;
				seemoreItem.name = "seemore";
				seemoreItem.transform.parent = grid.transform;
				seemoreItem.transform.localPosition = Vector3.zero;
				seemoreItem.transform.localScale = Vector3.one;
				seemoreItem.SetContent(true);
				UIEventListener.Get(seemoreItem.gameObject).onClick = OnSeemoreClicked;
			}
		}
		// Appending a page keeps the selection, so join stays enabled when a row was chosen before
		// see more was pressed.
		joinButton.isEnabled = selected != null;
		grid.Reposition();
	}

	public void ClearJoinList()
	{
		foreach (GuildJoinScrollViewItem item in items)
		{
			DestroyImmediate(item.gameObject);
		}
		items.Clear();
		ClearSeemoreItem();
		selected = null;
		joinButton.isEnabled = false;
		// The scroll panel returns to its start along with the emptied list.
		dragPanel.ResetPosition();
	}

	private void ClearSeemoreItem()
	{
		if (seemoreItem != null)
		{
			DestroyImmediate(seemoreItem.gameObject);
			seemoreItem = null;
		}
	}

	/// <summary>
	/// A row was clicked (GuildJoinScrollViewItem sends it here); the other rows lose their highlight.
	/// </summary>
	public void ClickHappened(GuildItem guild)
	{
		// The GuildItem is kept, not the row, so the selection survives rows being appended.
		selected = guild;
		foreach (GuildJoinScrollViewItem item in items)
		{
			// Every row receives the chosen guild and sets its own highlight from it.
			item.ClickHappened(guild);
		}
		joinButton.isEnabled = true;
	}

	void OnSearchClicked(GameObject go)
	{
		// The search text is trimmed of whitespace, and an empty result is still sent as a search.
		lastPrefix = searchInput.text.Trim();
		actionHandler.handleAction(AC_SEARCH_BTN_CLICKED, lastPrefix, this);
	}

	void OnSeemoreClicked(GameObject go)
	{
		actionHandler.handleAction(AC_REFRESH_PAGE, null, this);
	}

	void OnJoinClicked(GameObject go)
	{
		if (selected == null)
		{
			return;
		}
		// An invite-only guild gets an explanation instead of a request. The list and the
		// selection stay as they were.
		if (selected.joinType == GuildJoinType.INVITE)
		{
			ConfirmationVO confirm = new ConfirmationVO(DataStr.getString("guild.rule.invite"), string.Empty, 1, null, true);
			ApplicationFacade.Instance.SendNotification("showConfirmation", confirm);
			return;
		}
		GuildProxy gp = ApplicationFacade.Instance.RetrieveProxy("GuildProxy") as GuildProxy;
		if (selected.joinType == GuildJoinType.ANYONE)
		{
			gp.joinGuild(selected.id.ToString());
		}
		else
		{
			gp.requestJoinGuild(selected.id.ToString());
		}
		// The list, selection and join button are reset before the handler hears of the join.
		ClearJoinList();
		actionHandler.handleAction(AC_JOIN_BTN_CLICKED, null, this);
	}

	void OnCloseClicked(GameObject go)
	{
		actionHandler.handleAction(AC_CLOSE_BTN_CLICKED, null, this);
	}
}

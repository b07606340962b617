/*
 * Gallery card page that keeps the full card list, sorts it with locked cards last, then by star
 * and id, and narrows it with clan or star filters. It tracks one selected card by baseId across
 * redraws: SetPageItemContent marks that card again whenever items are laid out, and if nothing is
 * selected yet, the first item laid out with data becomes the selection. Selecting a new card
 * clears its new flag locally and reports the read to GalleryProxy, and card clicks are reported
 * there too. Listeners learn of selection and filtering through onCardSelected and onCardFiltered.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GallaryCardPage : UICardPage
{
	public delegate void OnCardSelected(UICardPageItem pageItem);

	public delegate void OnCardFiltered();

	/// <summary>
	/// baseId of the selected card, compared against each page item to find the selection again
	/// after a redraw.
	/// </summary>
	private int curSelectCardId;

	public UICardPageItem curSelectCardPageItem;

	public DeckItemVO curSelectItem;

	public GallaryCardPage.OnCardSelected onCardSelected;

	public GallaryCardPage.OnCardFiltered onCardFiltered;

	private SortOptionCfg curFilter;

	/// <summary>
	/// Unfiltered copy that InitItems takes only while no filter is set, so each filter starts from
	/// the full list.
	/// </summary>
	private List<UICardPageItemVO> allCards;

	public bool IsLocked(DeckItemVO cardVO)
	{
		// Null data counts as neither locked nor new.
		return !(cardVO == null) && cardVO.collected == 0;
	}

	public bool IsNewCard(DeckItemVO cardVO)
	{
		return !(cardVO == null) && cardVO.isNew == 1;
	}

	protected override void SetPageItemContent(UICardPageItem pageItem, UICardPageItemVO item)
	{
		base.SetPageItemContent(pageItem, item);
		GallaryCardPageItem gallaryCardPageItem = pageItem as GallaryCardPageItem;
		if (gallaryCardPageItem != null)
		{
			gallaryCardPageItem.IsNew = this.IsNewCard(item.data);
			gallaryCardPageItem.IsLocked = this.IsLocked(item.data);
			// Either this item holds the selected card, or no card is selected yet and this item
			// becomes the selection.
			if (this.IsCurSelectItem(gallaryCardPageItem) || this.curSelectItem == null)
			{
				this.SetCurSelectItem(gallaryCardPageItem);
			}
			else
			{
				gallaryCardPageItem.IsMarked = false;
			}
		}
	}

	public int GetCardCount()
	{
		if (this.itemsVO == null)
		{
			return 0;
		}
		return this.itemsVO.Count;
	}

	public int GetUnlockCardCount()
	{
		int num = 0;
		if (this.itemsVO == null)
		{
			return 0;
		}
		foreach (UICardPageItemVO current in this.itemsVO)
		{
			// Counts only collected == 1; items without data are skipped.
			if (current.data != null && current.data.collected == 1)
			{
				num++;
			}
		}
		return num;
	}

	protected override List<SortOptionCfg> GetSortConfgs()
	{
		string @string = DataStr.getString("collection.filter.all");
		List<SortOptionCfg> list = new List<SortOptionCfg>();
		// Prop "all" skips filtering in OnSortCards. Clan entries carry values 1 to 3 and star
		// entries carry values 1 to 7.
		list.Add(new SortOptionCfg(@string, "all", 0));
		list.Add(new SortOptionCfg(DataStr.getString("collection.filter.rebel"), "clan", 1));
		list.Add(new SortOptionCfg(DataStr.getString("collection.filter.tribute"), "clan", 2));
		list.Add(new SortOptionCfg(DataStr.getString("collection.filter.capitol"), "clan", 3));
		for (int i = 1; i <= 7; i++)
		{
			list.Add(new SortOptionCfg("star", "star", i));
		}
		return list;
	}

	private bool IsCurSelectItem(UICardPageItem card)
	{
		return card.GetData() != null && card.GetData().data.baseId == this.curSelectCardId;
	}

	public void ResetFilter()
	{
		this.curFilter = null;
	}

	public void SetCardRead(int id)
	{
		foreach (UICardPageItemVO current in this.allCards)
		{
			if (current.data != null && current.data.baseId == id)
			{
				current.data.isNew = 0;
			}
		}
	}

	private void SetCurSelectItem(UICardPageItem card)
	{
		if (card.GetData() != null)
		{
			// The listener is told only when the selection moves to a different card.
			if (this.onCardSelected != null && !this.IsCurSelectItem(card))
			{
				this.onCardSelected(card);
			}
			// Unmarks the previous item so that only one item is marked at a time.
			if (this.curSelectCardPageItem != null)
			{
				this.curSelectCardPageItem.IsMarked = false;
			}
			this.curSelectCardId = card.GetData().data.baseId;
			this.curSelectCardPageItem = card;
			card.IsMarked = true;
			this.curSelectItem = card.GetData().data;
			// Selecting a new card clears isNew in allCards, hides the badge and reports the card
			// as read to the proxy.
			if (card.GetData().data.isNew == 1)
			{
				this.SetCardRead(card.GetData().data.baseId);
				(card as GallaryCardPageItem).IsNew = false;
				GalleryProxy galleryProxy = ApplicationFacade.Instance.RetrieveProxy("GallaryProxy") as GalleryProxy;
				galleryProxy.ReadCard(card.GetData().data.baseId);
			}
		}
	}

	public override void OnSortCards(object sender, SimpleEventArgs args)
	{
		SortOptionCfg sortOptionCfg = args.data as SortOptionCfg;
		HDebug.Log("do the fucking sorting ....\n");
		this.curFilter = sortOptionCfg;
		// Starts from a fresh copy of allCards so filters do not stack. For example, choosing star
		// 3 after clan 2 filters the full list by star alone.
		this.itemsVO = new List<UICardPageItemVO>(this.allCards);
		if (this.curFilter.prop != "all")
		{
			SortingCard.Filter(this.itemsVO, this.curFilter.prop, this.curFilter.value);
		}
		base.SetPageContents(this.itemsVO, 1);
		if (this.onCardFiltered != null)
		{
			this.onCardFiltered();
		}
	}

	public PageEventHandlerResult OnCardItemClicked(UICardPageItem card)
	{
		PageEventHandlerResult pageEventHandlerResult = new PageEventHandlerResult();
		// Clicking the card that is already selected sends null to the listener and returns
		// GALLARY. The item's mark is left as it is.
		if (this.IsCurSelectItem(card))
		{
			if (this.onCardSelected != null)
			{
				this.onCardSelected(null);
			}
			pageEventHandlerResult.errorId = PageEventHandlerResultId.GALLARY;
		}
		else
		{
			if (card.GetData() != null && card.GetData().data != null)
			{
				DeckItemVO data = card.GetData().data;
				GalleryProxy galleryProxy = ApplicationFacade.Instance.RetrieveProxy("GallaryProxy") as GalleryProxy;
				// The second argument is false here, while GalleryMediator passes true for its
				// card-browser notifications.
				galleryProxy.ClickCard(new ClickCardBIEvent(data.baseId, false, this.IsNewCard(data), this.IsLocked(data)));
			}
			this.SetCurSelectItem(card);
			pageEventHandlerResult.errorId = PageEventHandlerResultId.NOTHING;
		}
		return pageEventHandlerResult;
	}

	protected override void InitItems(List<UICardPageItemVO> items)
	{
		// A filtered list passed back in must not overwrite the full list.
		if (this.curFilter == null)
		{
			this.allCards = new List<UICardPageItemVO>(items);
		}
		// Orders unlocked before locked (false sorts before true), then by ascending star, then by
		// ascending baseId. For example, an unlocked 2-star card with id 9 comes before an
		// unlocked 3-star card with id 1, and both come before any locked card.
		items.Sort(delegate(UICardPageItemVO vo1, UICardPageItemVO vo2)
		{
			DeckItemVO data = vo1.data;
			DeckItemVO data2 = vo2.data;
			bool flag = this.IsLocked(data);
			bool flag2 = this.IsLocked(data2);
			int result = 0;
			if (flag == flag2)
			{
				if (data.star == data2.star)
				{
					result = data.baseId.CompareTo(data2.baseId);
				}
				else
				{
					result = data.star.CompareTo(data2.star);
				}
			}
			else
			{
				result = flag.CompareTo(flag2);
			}
			return result;
		});
		this.itemsVO = items;
	}
}

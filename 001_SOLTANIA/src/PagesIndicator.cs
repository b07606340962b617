/*
 * Draws a page indicator. Up to eight pages get one icon each, stacked vertically and centered on
 * the root, and only the current page's icon is visible. More pages use a scrollbar instead. Each
 * Init first clears the previous icons and scrollbar, and clicking an icon selects its page and
 * reports the index to the delegate given to Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class PagesIndicator : MonoBehaviour
{
	public delegate void SelectPageIconDelegate(int page);
	
	public GameObject PageIconItemPrefab;
	public UIScrollBar PagesScrollbarPrefab;
	
	public int PageIconSpace;
	
	private List<UISprite> PageIconSprites;
	private UIScrollBar Scrollbar;
	private SelectPageIconDelegate OnSelectPageIcon;

	private int MaxPageNum;




	void Start()
	{
	}
	
	void Update()
	{
	}




	public void Clear()
	{
		if (PageIconSprites != null)
		{
			foreach (UISprite sprite in PageIconSprites)
			{
				// Each stored sprite sits on the _ICON_ child, so its parent is the instantiated
				// prefab root that gets destroyed.
				if (sprite != null && sprite.transform != null)
					GameObject.Destroy(sprite.transform.parent.gameObject);
			}
			PageIconSprites.Clear();
			PageIconSprites = null;
		}
		
		if (Scrollbar != null)
		{
			GameObject.Destroy(Scrollbar.gameObject);
			Scrollbar = null;
		}
	}
	
	public void Init(int maxPageNum, Transform root, SelectPageIconDelegate selectPageDelegate)
	{
		MaxPageNum = maxPageNum;

		Clear();
		// Above eight pages, no icons or click delegate are set up, and SetPage drives the
		// scrollbar instead.
		if (maxPageNum > 8)
		{
			if (PagesScrollbarPrefab != null && Scrollbar == null)
			{
				Scrollbar = Instantiate(PagesScrollbarPrefab) as UIScrollBar;
				// The prefab's local position is saved before reparenting and restored after, so
				// its offset is kept relative to this indicator.
				Vector3 localPosition = Scrollbar.transform.localPosition;
				Scrollbar.transform.parent = transform;
				Scrollbar.transform.localScale = Vector3.one;
				Scrollbar.transform.localPosition = localPosition;
			}
		}
		else
		{
			OnSelectPageIcon = selectPageDelegate;
			if (PageIconSprites == null)
			{
				PageIconSprites = new List<UISprite>();
			}
			else
			{
				foreach (UISprite sprite in PageIconSprites)
				{
					DestroyImmediate(sprite.transform.parent.gameObject);
				}
				PageIconSprites.Clear();
			}
			
			float height = 0;
			float holderHeight = 0;
			Vector2 parentOffset = Vector2.zero;
			for (int i = 0; i < maxPageNum; ++i)
			{
				GameObject pageIcon = Instantiate(PageIconItemPrefab) as GameObject;
				pageIcon.transform.parent = root;
				pageIcon.transform.localScale = PageIconItemPrefab.transform.localScale;
				pageIcon.SetActive(true);

				// Height is measured once, from the first icon. For 3 icons of height 20 with
				// space 10, the total is 80, so icons sit at y=40, 10 and -20. A single page keeps
				// height 0 and sits at 0.
				if (height == 0 && maxPageNum > 1)
				{
					height = NGUIMath.CalculateRelativeWidgetBounds(pageIcon.transform).size.y;
					parentOffset.y = height * maxPageNum + PageIconSpace * (maxPageNum - 1);
					parentOffset *= 0.5f;
				}
				
				pageIcon.transform.localPosition = new Vector3(0, parentOffset.y - (height + PageIconSpace) * i, 0);
				
				// A missing _ICON_ child or sprite stops the loop, and only the icons built so far
				// are in the list.
				Transform iconTransform = pageIcon.transform.FindChild("_ICON_");
				if (iconTransform == null)
				{
					Debug.LogError("The page indicator prefab should include a child which named as '_ICON_'");
					return;
				}
				UISprite iconSprite = iconTransform.GetComponent<UISprite>();
				if (iconSprite == null)
				{
					Debug.LogError("There must be an UISprite component in _ICON_");
					return;
				}
				UIEventListener.Get(iconSprite.gameObject).onClick = OnPageSelected;
				PageIconSprites.Add(iconSprite);
			}
		}
	}
	
	public void SetPage(int page)
	{
		if (PageIconSprites != null)
		{
			for (int i = 0; i < PageIconSprites.Count; ++i)
			{
				// Only the selected icon is opaque, and a page outside the range hides them all.
				if (i == page)
					PageIconSprites[i].alpha = 1.0f;
				else
					PageIconSprites[i].alpha = 0.0f;
			}
		}
		else if (Scrollbar != null)
		{
			// Maps the page onto 0..1, so page 3 of 11 gives 3/10 = 0.3.
			Scrollbar.scrollValue = page * 1f / (MaxPageNum -1);
		}
	}
	
	private void OnPageSelected(GameObject obj)
	{
		for (int i = 0; i < PageIconSprites.Count; ++i)
		{
			if (PageIconSprites[i].gameObject == obj)
			{
				SetPage(i);
				if(OnSelectPageIcon != null)
				{
					OnSelectPageIcon(i);
				}
				break;
			}
		}
	}
}

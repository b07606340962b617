/*
 * Shows an arena's entry requirements as a stack of localized labels in a scrollable panel, with
 * the arena description last. setContent must hand over the data before show, which turns the
 * dialog and screen mask on and rebuilds the labels through initReq; onCloseClick turns both off.
 * Locked requirements blink through DoTwinking, and checkMeetsRequirement applies the same locked
 * test as a single yes or no.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ArenaDetail : MonoBehaviour
{
	public UILabel arenaReqLabelPrefab;
	public GameObject dragPanelContent;
	public UIDraggablePanel panel;
	public UILabel title;
	private SmallArenaVO vo;

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Adds a TweenAlpha on first use that ping-pongs alpha from 0 to 1 every 0.5 s; a TweenAlpha
	/// already on the object keeps its own settings. Disabling also puts a label's alpha back to 1
	/// so it does not stay half faded.
	/// </summary>
	public static void DoTwinking(GameObject go, bool bEnable)
	{
		TweenAlpha tweenAlpha = go.GetComponent<TweenAlpha>();
		if (tweenAlpha == null)
		{
			tweenAlpha = go.AddComponent<TweenAlpha>();
			tweenAlpha.from = 0f;
			tweenAlpha.to = 1f;
			tweenAlpha.style = UITweener.Style.PingPong;
			tweenAlpha.duration = 0.5f;
		}
		tweenAlpha.enabled = bEnable;
		if (bEnable)
		{
			tweenAlpha.ResetToBegin();
			tweenAlpha.Play(true);
		}
		else
		{
			UILabel label = go.GetComponent<UILabel>();
			if (label != null)
			{
				label.alpha = 1f;
			}
		}
	}

	public void show()
	{
		base.gameObject.SetActive(true);
		MainContainer.ShowScreenMask(true, false, false, null, null, 0.6f);
		this.initReq();
	}

	/// <summary>
	/// Returns false as soon as any requirement is locked; an arena with an empty limit array
	/// passes.
	/// </summary>
	public static bool checkMeetsRequirement(SmallArenaVO vo)
	{
		for (int i = 0; i < vo.limit.Length; i++)
		{
			ArenaReqVO arenaReqVO = vo.limit[i];
			if (arenaReqVO.locked)
			{
				return false;
			}
		}
		return true;
	}

	public void onCloseClick()
	{
		base.gameObject.SetActive(false);
		MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
	}

	public void setContent(SmallArenaVO vo)
	{
		this.vo = vo;
	}

	/// <summary>
	/// Without data from setContent nothing is rebuilt and any old labels stay. Old children are
	/// cleared first so repeated show calls do not stack labels.
	/// </summary>
	public void initReq()
	{
		if (this.vo == null)
		{
			return;
		}
		this.title.text = DataStr.getString("arena.details.title", new object[]
		{
			this.vo.name
		});
		PrideRo.Utils.clearAllChild(this.dragPanelContent.transform);
		UILabel previousLabel = null;
		for (int i = 0; i < this.vo.limit.Length; i++)
		{
			ArenaReqVO arenaReqVO = this.vo.limit[i];
			string key = null;
			int minValue = arenaReqVO.min;
			int maxValue = arenaReqVO.max;
			// Clan gets a label only for min 1 or 2; any other min, like an unknown type, leaves
			// key null, so no label is made and the stacking position does not advance.
			if (arenaReqVO.type == "Clan")
			{
				if (arenaReqVO.min == 1)
				{
					key = "Arena.req.clan.camelot";
				}
				else if (arenaReqVO.min == 2)
				{
					key = "Arena.req.clan.druid";
				}
			}
			else if (arenaReqVO.type == "Level")
			{
				key = "Arena.req.level";
			}
			else if (arenaReqVO.type == "Cost")
			{
				key = "Arena.req.cost";
			}
			else if (arenaReqVO.type == "Star")
			{
				key = "Arena.req.star";
			}
			else if (arenaReqVO.type == "CardRarity")
			{
				if (arenaReqVO.max == arenaReqVO.min)
				{
					key = "Arena.req.rarity";
					minValue = arenaReqVO.min;
				}
				else
				{
					key = "Arena.req.rarityrange";
				}
			}
			else if (arenaReqVO.type == "Deck")
			{
				key = "arena.req.deckstrength";
			}
			else if (arenaReqVO.type == "AllBossAllowed")
			{
				key = "arena.req.clan.boss";
			}
			else if (arenaReqVO.type == "AllBossNotAllowed")
			{
				key = "arena.req.clan.exclude.boss";
			}
			else if (arenaReqVO.type == "CustomBossAllowed")
			{
				key = "arena.req.cards";
			}
			else if (arenaReqVO.type == "CustomBossNotAllowed")
			{
				key = "arena.req.exclude.card";
			}
			if (!string.IsNullOrEmpty(key))
			{
				UILabel label = UnityEngine.Object.Instantiate(this.arenaReqLabelPrefab) as UILabel;
				// These five types format their string with min and max; the rest take one
				// comma-joined parameter list.
				if (arenaReqVO.type == "Clan" || arenaReqVO.type == "Level" || arenaReqVO.type == "Cost" || arenaReqVO.type == "Star" || arenaReqVO.type == "CardRarity")
				{
					PrideRo.Utils.SetLabel(label, DataStr.getString(key, new object[]
					{
						minValue,
						maxValue
					}));
				}
				else
				{
					string paramText = string.Empty;
					if (arenaReqVO.parameters != null)
					{
						foreach (string param in arenaReqVO.parameters)
						{
							// Custom boss lists hold card ids, so each one becomes a localized
							// card name; other types show the raw values. Parameters a and b give
							// "a,b" once the trailing comma is cut.
							if (arenaReqVO.type == "CustomBossAllowed" || arenaReqVO.type == "CustomBossNotAllowed")
							{
								paramText = paramText + DataStr.getString("card.name." + param) + ",";
							}
							else
							{
								paramText = paramText + param + ",";
							}
						}
						if (!string.IsNullOrEmpty(paramText))
						{
							paramText = paramText.Remove(paramText.Length - 1);
						}
					}
					PrideRo.Utils.SetLabel(label, DataStr.getString(key, new object[]
					{
						paramText
					}));
				}
				label.alpha = 1f;
				label.transform.parent = this.dragPanelContent.transform;
				label.transform.localScale = new Vector3(26f, 26f, 1f);
				// The first label sits at the top; each later one goes just below the previous,
				// whose bounds are measured in its own space and so multiplied by its 26 scale. A
				// previous label at y 0 with height 1.5 puts this one at y -39.
				if (previousLabel == null)
				{
					label.transform.localPosition = new Vector3(0f, 0f, 0f);
				}
				else
				{
					float offsetY = previousLabel.gameObject.transform.localPosition.y - NGUIMath.CalculateRelativeWidgetBounds(previousLabel.gameObject.transform).size.y * previousLabel.gameObject.transform.localScale.y;
					label.gameObject.transform.localPosition = new Vector3(0f, offsetY, 0f);
				}
				ArenaDetail.DoTwinking(label.gameObject, arenaReqVO.locked);
				previousLabel = label;
			}
		}
		UILabel descLabel = UnityEngine.Object.Instantiate(this.arenaReqLabelPrefab) as UILabel;
		PrideRo.Utils.SetLabel(descLabel, this.vo.desc);
		descLabel.alpha = 1f;
		descLabel.transform.parent = this.dragPanelContent.transform;
		descLabel.transform.localScale = new Vector3(26f, 26f, 1f);
		if (previousLabel == null)
		{
			descLabel.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
		else
		{
			// The description follows the last requirement with 30 more units of gap, or takes the
			// top if no requirement produced a label.
			float descOffsetY = previousLabel.gameObject.transform.localPosition.y - NGUIMath.CalculateRelativeWidgetBounds(previousLabel.gameObject.transform).size.y * previousLabel.gameObject.transform.localScale.y;
			descLabel.gameObject.transform.localPosition = new Vector3(0f, descOffsetY - 30f, 0f);
		}
	}
}

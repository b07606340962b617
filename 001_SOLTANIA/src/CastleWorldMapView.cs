using System.Collections.Generic;
using UnityEngine;
using ValnoVia.Core;

/// <summary>
/// The castle siege world map: one button per castle at its map place, naming it with its owner
/// and siege state, the player's marcher and its route, the destination, the time left in the
/// event and the siege ranking. Clicking a castle makes it the march destination.
/// </summary>
public class CastleWorldMapView : MonoBehaviour
{
	public const string AC_CLOSE_BTN_CLICKED = "action_close_btn_clicked";
	public const string AC_STORY_BTN_CLICKED = "action_story_btn_clicked";

	/// <summary>
	/// The last castle list the server sent; the marchers keep its userCastle up to date.
	/// </summary>
	public static CastleSiegeVO castleVo;

	public IActionHandler actionHandler;
	public CastleMarcher marcher;
	public Transform RouteRoot;
	public GameObject castleRoot;
	public UILabel castlePrefab;
	public UILabel destinationLabel;
	public UILabel routeLabel;
	public CountDown eventTime;
	public PVPRankingDialog rankDialog;
	public GameObject storyButton;
	public GameObject closeButton;

	private List<GameObject> castles = new List<GameObject>();

	void Awake()
	{
		rankDialog.gameObject.SetActive(false);
	}

	void Start()
	{
		UIEventListener.Get(storyButton).onClick = OnStoryClicked;
		UIEventListener.Get(closeButton).onClick = OnCloseClicked;
	}

	public void SetContent(CastleSiegeVO vo)
	{
		castleVo = vo;
		marcher.SetContent(vo, this);
		foreach (GameObject go in castles)
		{
			Destroy(go);
		}
		castles.Clear();
		if (vo.castleGDS != null && vo.castleGDS.castleList != null)
		{
			foreach (GDS_CastleInfo info in vo.castleGDS.castleList)
			{
				GameObject go = NGUITools.AddChild(castleRoot, castlePrefab.gameObject);
				go.name = "castle_" + info.id;
				go.transform.localPosition = CastleSiegeProxy.GetCastlePosition(info.id);
				PrideRo.Utils.SetLabel(go.GetComponent<UILabel>(), CastleText(info.id, vo.castles));
				UIEventListener listener = UIEventListener.Get(go);
				listener.parameter = info.id.ToString();
				listener.onClick = OnCastleClicked;
				castles.Add(go);
			}
		}
		eventTime.CountDownSecond = vo.eventLeftSecs;
		ShowDestination();
	}

	public void ShowRank(ArenaRankingListVO vo)
	{
		vo.mergeSelfData();
		rankDialog.setList(vo);
	}

	private static string CastleText(int id, CastleBaseInfoVO[] infos)
	{
		string text = CastleMarcher.GetCastleName(id.ToString());
		if (infos != null)
		{
			foreach (CastleBaseInfoVO info in infos)
			{
				if (info != null && info.castleId == id)
				{
					text += "\n" + CastleMarcher.GetFactionName(info.ownClan) + " " + CastleMarcher.GetCastleStateDescription(info.status);
					if (info.guildData != null)
					{
						text += "\n" + info.guildData.guildName;
					}
				}
			}
		}
		return text;
	}

	private void ShowDestination()
	{
		PrideRo.Utils.SetLabel(destinationLabel, marcher.GetTerminalCastleName());
		PrideRo.Utils.SetLabel(routeLabel, marcher.curRoute.GetRouteText());
	}

	void OnCastleClicked(GameObject go)
	{
		marcher.Terminal = UIEventListener.Get(go).parameter as string;
		ShowDestination();
	}

	void OnStoryClicked(GameObject go)
	{
		actionHandler.handleAction(AC_STORY_BTN_CLICKED, null, this);
	}

	void OnCloseClicked(GameObject go)
	{
		actionHandler.handleAction(AC_CLOSE_BTN_CLICKED, null, this);
	}
}

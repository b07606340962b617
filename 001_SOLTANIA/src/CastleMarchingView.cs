using System;
using System.Collections;
using UnityEngine;
using ValnoVia.Core;

/// <summary>
/// The march screen: the road's scene (an OTA scene bundle loaded behind the UI), the march
/// progress toward the destination castle, what was picked up on the way, the enemy who blocks the
/// road and a mini map of the castles. Its marcher keeps the route and sends the moves; each
/// answer is walked, then told to the mediator ("StopWalk", "EndItemAnim",
/// "EndEncounterBattleAppear"). Back from an encounter battle it asks for the move the battle ended
/// with ("encounterBattleMove") until that move arrives.
/// </summary>
public class CastleMarchingView : MonoBehaviour
{
	public const float WALK_TIME = 1.2f;
	public const float SHOW_TIME = 1.5f;

	public IActionHandler actionHandler;
	public Action<string> onViewEvent;

	public CastleMarcher marcher;
	public Transform RouteRoot;
	public UILabel destinationLabel;
	public UILabel progressLabel;
	public UISlider progressSlider;
	public CountDown eventTime;
	public GameObject encounterAppear;
	public GameObject itemRoot;
	public UILabel itemLabel;
	public GameObject minimap;
	public UILabel minimapLabel;
	public GameObject minimapCloseButton;
	public GameObject backButton;

	private CastleWalkVO lastWalk;
	private bool waitEncounterResult;
	private string items = string.Empty;
	private WWW www;
	private AssetBundle bundle;
	private GameObject sceneRoot;

	void Start()
	{
		UIEventListener.Get(minimapCloseButton).onClick = OnMinimapCloseClicked;
		UIEventListener.Get(backButton).onClick = OnBackClicked;
	}

	void OnEnable()
	{
		if (waitEncounterResult)
		{
			InvokeRepeating("AskEncounterMove", 0.5f, 0.5f);
		}
	}

	void OnDisable()
	{
		CancelInvoke("AskEncounterMove");
	}

	public void SetContent()
	{
		encounterAppear.SetActive(false);
		itemRoot.SetActive(false);
		minimap.SetActive(false);
		waitEncounterResult = false;
		lastWalk = null;
		items = string.Empty;
		if (CastleWorldMapView.castleVo != null)
		{
			marcher.SetContent(CastleWorldMapView.castleVo);
			eventTime.CountDownSecond = CastleWorldMapView.castleVo.eventLeftSecs;
		}
		UpdateMarchingProgress();
		actionHandler.handleAction("fte_castle_currency", null, this);
	}

	public void RefreshTime(int leftSecs)
	{
		eventTime.CountDownSecond = leftSecs;
	}

	public void UpdateMarchingProgress()
	{
		int progress = marcher.GetMoveProgress();
		PrideRo.Utils.SetLabel(progressLabel, progress + "%");
		progressSlider.sliderValue = progress / 100f;
		PrideRo.Utils.SetLabel(destinationLabel, marcher.GetTerminalCastleName());
	}

	public void MarchSuccess(CastleMoveVO vo)
	{
		CancelInvoke("AskEncounterMove");
		waitEncounterResult = false;
		lastWalk = marcher.MarchRequestSucc(vo);
		Invoke("StopWalk", WALK_TIME);
	}

	void StopWalk()
	{
		onViewEvent("StopWalk");
	}

	/// <summary>
	/// One thing picked up on the march: "AP", "BP", "friendPoint" or "dropitem" (with its reward).
	/// </summary>
	public void SetItem(string type, int count, RewardBaseVO reward = null)
	{
		string name = reward != null ? reward.fix_name : type;
		items += name + " x" + count + "\n";
	}

	public void PlayItemAnim()
	{
		if (items.Length == 0)
		{
			EndItemAnim();
			return;
		}
		PrideRo.Utils.SetLabel(itemLabel, items);
		itemRoot.SetActive(true);
		Invoke("EndItemAnim", SHOW_TIME);
	}

	void EndItemAnim()
	{
		itemRoot.SetActive(false);
		items = string.Empty;
		onViewEvent("EndItemAnim");
	}

	/// <summary>
	/// After a move: at the end of the route the marcher goes into the castle it reached, or back
	/// to the world map when that is not a castle one can enter.
	/// </summary>
	public void MarchingToCastle()
	{
		UpdateMarchingProgress();
		if (lastWalk == null || marcher.HasRoute() || string.IsNullOrEmpty(marcher.ReachedCastleID))
		{
			return;
		}
		lastWalk = null;
		if (CastleMarcher.GetCastleType(marcher.ReachedCastleID) == 1)
		{
			marcher.EnterCastle();
		}
		else
		{
			actionHandler.handleAction("pop", null, this);
		}
	}

	public void ShowEncounterBattleAppear()
	{
		waitEncounterResult = true;
		encounterAppear.SetActive(true);
		Invoke("EndEncounterBattleAppear", SHOW_TIME);
	}

	void EndEncounterBattleAppear()
	{
		encounterAppear.SetActive(false);
		onViewEvent("EndEncounterBattleAppear");
	}

	void AskEncounterMove()
	{
		actionHandler.handleAction("encounterBattleMove", null, this);
	}

	public void OpenMinimap(CastleBaseStatusVO vo)
	{
		string text = string.Empty;
		if (vo != null && vo.castles != null)
		{
			foreach (CastleInfoVO castle in vo.castles)
			{
				if (castle != null)
				{
					text += CastleMarcher.GetCastleName(castle.castleId.ToString()) + "  " + CastleMarcher.GetFactionName(castle.ownClan)
						+ "  " + CastleMarcher.GetCastleStateDescription(castle.status) + "\n";
				}
			}
		}
		PrideRo.Utils.SetLabel(minimapLabel, text);
		minimap.SetActive(true);
	}

	void OnMinimapCloseClicked(GameObject go)
	{
		minimap.SetActive(false);
	}

	void OnBackClicked(GameObject go)
	{
		actionHandler.handleAction("pop", null, this);
	}

	public void LoadBackgroundScene(string url, int version, string sceneName)
	{
		StopAllCoroutines();
		StartCoroutine(LoadScene(url, version, sceneName));
	}

	IEnumerator LoadScene(string url, int version, string sceneName)
	{
		if (string.IsNullOrEmpty(url) || sceneRoot != null)
		{
			yield break;
		}
		www = WWW.LoadFromCacheOrDownload(url, version);
		yield return www;
		if (www == null)
		{
			yield break;
		}
		if (www.error == null)
		{
			bundle = www.assetBundle;
		}
		else
		{
			Debug.LogError("Error on load scene " + url);
		}
		www.Dispose();
		www = null;
		if (bundle == null)
		{
			yield break;
		}
		Application.LoadLevelAdditive(sceneName);
		yield return null;
		sceneRoot = GameObject.Find("MeshBackgroundRoot");
		MainContainer._instance.MapFocusIn();
	}

	public void ReleaseCastleScene()
	{
		StopAllCoroutines();
		if (sceneRoot != null)
		{
			Destroy(sceneRoot);
			sceneRoot = null;
		}
		if (www != null)
		{
			www.Dispose();
			www = null;
		}
		if (bundle != null)
		{
			bundle.Unload(true);
			bundle = null;
		}
		actionHandler.handleAction("transOut", null, this);
	}
}

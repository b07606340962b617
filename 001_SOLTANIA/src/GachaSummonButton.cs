/*
 * Drives one gacha summon button: from the gacha's cost options and the player's resources it
 * works out what a run of pulls costs, shows it, and routes a click. SetContent computes a
 * per-currency total and shortfall and sets two flags: openPayment when the shortfall is in gems,
 * and canDo false when it is in any other currency. OnButtonClickCallBack reads those flags in
 * order: a blocked currency shows a prompt, a gem shortfall opens payment, and only otherwise is
 * the gacha passed to clickHandler.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GachaSummonButton : MonoBehaviour
{
	
	public GachaSummonButton.OnGachaClick clickHandler;
	//The data it carries
	public GachaItemVO data;
	//cost types can be multiple
	public UISprite[] costIcon;
	public UILabel[] costAmount;
	public EXT_UITexture textureIcon;
	
	public GameObject button; //uses this point to handle button collider
	
	private bool openPayment;
	private bool canDo;
	private float initRewardContainerX;
	private float borderLength;
	/// <summary>
	/// Lowercased key of the last cost shown; the click handler uses it to pick which prompt to
	/// show.
	/// </summary>
	private string currentPayType;
	private Action doNotResetPositionAction;
	private string textureIconPath;
	
	private void Awake ()
	{
		UIEventListener.Get (button).onClick = OnButtonClickCallBack;
	}

	void OnDisable ()
	{
		TextureHelper.UnloadTexture (textureIcon);
	}
	
	public void setDoNotResetPositionAction (Action action)
	{
		this.doNotResetPositionAction = action;
	}
	
	public void SetContent (GachaItemVO vo)
	{
		if (vo == null)
			return;
		data = vo;
		string path = "";
		openPayment = false;
		canDo = true;
		
		if (!vo.isBoxGacha
		    && (vo.gachaId != null
		    && (vo.gachaId.Equals ("1")
		    || vo.gachaId.Equals ("2")
		    || vo.gachaId.Equals ("3")))) {
			if (string.IsNullOrEmpty (vo.pic)) {
				path = vo.gachaId;
			} else {
				path = vo.pic;
			}
		} else {
			path = vo.pic;
		}

		// keepTimes is read as two comma-separated fields: a flag where "1" makes the run stop at
		// the first pull that cannot be paid, and the number of pulls to price.
		string[] keepTimes = data.keepTimes.Split (',');

		bool isKeepMultiple = keepTimes[0] == "1";
		int keepTime = int.Parse (keepTimes[1]);

		int keepedTimes = 0;

		// Maps cost type to a pair: [0] is the total charged and [1] the shortfall beyond what the
		// player holds.
		Dictionary<string, int[]> totalCost = new Dictionary<string, int[]>();

		PlayerInfoProxy pInfo = ApplicationFacade.Instance.RetrieveProxy(PlayerInfoProxy.NAME) as PlayerInfoProxy;

		for (int i = 0; i < keepTime; i++) {
			bool shouldContinue = false;
			// Each pull takes the first cost option whose running total still fits the player's
			// stock; if none fits, only the last option is charged anyway, unless the flag is "1"
			// and a pull is already counted.
			for (int j = 0; j < data.cost.Length; j++) {
				GachaCostVO cost = data.cost[j];
				int costNum = int.Parse (cost.costCount);

				int hasNum = pInfo.GetResourceByName (cost.costType);
				if (!totalCost.ContainsKey (cost.costType)) {
					totalCost.Add (cost.costType, new int[2]);

				}

				int totalNum = totalCost [cost.costType][0] + costNum;

				if (totalNum <= hasNum) {
					shouldContinue = true;
					totalCost [cost.costType][0] += costNum;
					keepedTimes ++;
					break;
				} else {
					//only add to last one
					if (j == data.cost.Length - 1 && (!isKeepMultiple || (isKeepMultiple && keepedTimes == 0))) {
						totalCost [cost.costType][0] += costNum;
						// This sets [1] to totalNum - hasNum. Example: 100 gems a pull, 250 held,
						// 3 pulls, flag not "1": pulls one and two fit (100, 200), pull three
						// gives total 300 and shortfall 50 with openPayment set; with flag "1" the
						// third pull is not charged and the run stops at 200.
						totalCost[cost.costType][1] += totalNum - hasNum - totalCost [cost.costType][1];
						keepedTimes ++;
						if (cost.costType.ToLower () == "gems") {
							openPayment = true;
						} else {
							canDo = false;
						}
					}
				}
			}

			if (!shouldContinue && isKeepMultiple) {
				break;
			}
		}

		SetCostInfo (totalCost);
	}

	public void SetCostInfo (Dictionary<string, int[]> costs) {
		// Both slots and the item texture are hidden first, so a key that is not shown leaves
		// nothing from a previous call.
		SetCostItem (0, false);
		SetCostItem (1, false);
		textureIcon.gameObject.SetActive (false);

		int index = 0;
		// The slot index advances for every key, so a key whose total stayed 0 leaves its slot
		// hidden.
		foreach (string key in costs.Keys) {
			if (costs [key][0] > 0) {
				switch (key.ToLower ()) {
				case "friendpoint":
					SetCostItem (index, true, "common_icon_fp", costs [key][0], costs [key][1] == 0);
					currentPayType = key.ToLower ();
					break;
				case "gems":
					SetCostItem (index, true, "common_icon_gems", costs [key][0], costs [key][1] == 0);
					currentPayType = key.ToLower ();
					break;
				}
				
				if (key.IndexOf ("item:") == 0) {
					if(key == "item:4")
					{
						SetCostItem (index, true, "common_icon_summon_stone", costs [key][0], costs [key][1] == 0);
						currentPayType = key.ToLower ();
					}
					else
					{
						// Other item costs show the item's icon in the shared textureIcon, while
						// costIcon of that slot stays hidden.
						int itemType = int.Parse (key.Split (':') [1]);
						RewardBaseVO reward = new RewardBaseVO ();
						reward.type = 1;
						reward.subtype = itemType;
						reward.fixData ();
						
						textureIconPath = reward.fix_icon;
						textureIcon.gameObject.SetActive (true);
						
						textureIcon.setTexturePath (textureIconPath);
						costAmount [index].gameObject.SetActive (true);
						costAmount [index].text = costs [key][0].ToString ();
						if (costs [key][1] == 0) {
							costAmount [index].color = Color.white;
						} else {
							costAmount [index].color = Color.red;
						}
						currentPayType = key.ToLower ();
					}
				}
			}
			index++;
		}
	}

	public void SetCostItem (int index, bool show, string spriteName = "", int count = 0, bool bEnough = true) {
		costIcon [index].gameObject.SetActive (show);
		costAmount [index].gameObject.SetActive (show);
		if (show) {
			costIcon [index].spriteName = spriteName;
			costIcon [index].MakePixelPerfect ();
			costAmount [index].text = count.ToString ();
			if (bEnough) {
				costAmount [index].color = Color.white;
			} else {
				costAmount [index].color = Color.red;
			}
		}
	}

	private void OnDrag (Vector2 delta) {
	}
	
	public void onEventImageClick (GameObject obj)
	{
		// Box gachas claim their reward through the gacha proxy instead of opening the event
		// center.
		if (data.isBoxGacha) {
			GachaProxy gachaProxy = ApplicationFacade.Instance.RetrieveProxy (GachaProxy.NAME) as GachaProxy;
			gachaProxy.GetBoxGachaReward (data);
		} else {
			doNotResetPositionAction ();
			EventCenterProxy ecp = ApplicationFacade.Instance.RetrieveProxy (EventCenterProxy.NAME) as EventCenterProxy;
			ecp.popUpParentModule = NotiConst.MODULE_GACHA;
			// The event center opens with a parameter built from the tier id, after the gacha
			// module is set as the popup's parent.
			ApplicationFacade.Instance.SendNotification ("open_moduld_with_parameter", new OpenModuleWithParameterVO (NotiConst.MODULE_EVENT_CENTER, "ProcessGacha_" + data.tierId));
		}
	}
	
	public void OnButtonClickCallBack (GameObject obj)
	{
		if (doNotResetPositionAction != null) {
			doNotResetPositionAction ();
		}
		
		// canDo is false only when a non-gem currency falls short; the prompt depends on the cost
		// shown last, and if that is neither an item nor friendpoint the method returns with no
		// prompt.
		if (!canDo) {
			if (currentPayType.IndexOf ("item:") == 0) {
				if (currentPayType == "item:4") {
					BuyMultiItemMessageVO buyMsg=new BuyMultiItemMessageVO (4, 1);
					ApplicationFacade.Instance.SendNotification (NotiConst.SHOW_BUY_MULTI_ITEM, buyMsg);
				} else {
					int itemType = int.Parse (currentPayType.Split (':') [1]);
					ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy (ItemProxy.NAME) as ItemProxy;
					string strTitle = DataStr.getString ("item.name." + itemType);
					ConfirmationVO cvo = new ConfirmationVO (DataStr.getString ("error.10152", strTitle), string.Empty, 1, null, false);
					ApplicationFacade.Instance.SendNotification ("showConfirmation", cvo);
				}
			} else if (currentPayType == "friendpoint") {
				ConfirmationVO cvo = new ConfirmationVO (DataStr.getString ("playerInfo.friendPoint.confirmation"), string.Empty, 1, null, false);
				ApplicationFacade.Instance.SendNotification ("showConfirmation", cvo);
			}
			return;
		}
		
		if (this.openPayment) {
			PaymentProxy paymentProxy = ApplicationFacade.Instance.RetrieveProxy (PaymentProxy.NAME) as PaymentProxy;
			paymentProxy.Payouts ();
			return;
		}
		
		if (null != this.clickHandler) {
			this.clickHandler (this.data);
		}
	}
	
	public delegate void OnGachaClick (GachaItemVO gacha);
	
}

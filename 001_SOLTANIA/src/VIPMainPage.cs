/*
 * The root view of the VIP screen. ShowTab refreshes the header from the current player's VIP
 * data, then asks the tab container to show the requested tab. The close button hands control to
 * the VIPMediator found in the facade.
 */
using UnityEngine;

public class VIPMainPage : MonoBehaviour
{

	public UILabel	VIPLV;
	public UILabel VIPLeftTime;
	public UILabel EXPAdditionalAmount;
	public UILabel EXPToNextLV;
	public UISlider EXPProgress;
	public SwitchTabsContainer TabsContainer;
	public UIEventListener CloseButton;
	
	
	// Use this for initialization
	void Start ()
	{
		CloseButton.onClick = OnClosed;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}


	#region Functions
	public void ShowTab(SwitchTabsContainer.EVIPTab tabIdx)
	{
		// 刷新Chrome
		PlayerInfo player = PlayerInfoProxy.GetPlayerInfo();
		if(player != null)
		{
			VIPLV.text = DataStr.getString("vip.chrome.level", player.VIPLV);

			// Remaining time is shown in whole hours rounded up, and in red when it is under an
			// hour or used up. For example, 3601 seconds gives (3601+3599)/3600 = 2 hours, and
			// 3600 gives 1.
			if(player.VIPLeftSecs <= 0)
			{
				VIPLeftTime.text = "[FF0000]"+DataStr.getString("vip.chrome.duration -");
			}
			else if(player.VIPLeftSecs < 3600)
			{
				VIPLeftTime.text = "[FF0000]"+DataStr.getString("vip.chrome.duration", 0);
			}
			else
			{
				int hour = (player.VIPLeftSecs + 3599) / 3600;
				VIPLeftTime.text = DataStr.getString("vip.chrome.duration",hour);
			}

			EXPAdditionalAmount.text = DataStr.getString("vip.chrome.growing", player.VIPEXPIncreament);
			// Shows the experience still needed over the level total, so 30 of 100 reads "70/100".
			EXPToNextLV.text = (player.VIPEXPOfLV - player.VIPEXP) + "/" + player.VIPEXPOfLV;

			// The 1.0f factor forces float division, so 30 of 100 gives 0.3 instead of the integer
			// result 0.
			EXPProgress.sliderValue = (player.VIPEXP * 1.0f / player.VIPEXPOfLV);
		}


		TabsContainer.ShowTab(tabIdx);

	}
	#endregion

	#region Events
	private void OnClosed(GameObject obj)
	{
		VIPMediator vipMediator = ApplicationFacade.Instance.RetrieveMediator(VIPMediator.NAME) as VIPMediator;
		if (vipMediator != null)
		{
			vipMediator.OnClose();
		}
	}
	#endregion
}

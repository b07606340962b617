/*
 * Places one quest-map city marker and keeps it in step with its QuestMapVO. SetContent positions
 * the marker, then picks its name, icon and status badge. For a timed city event it also starts a
 * countdown, whose OnBeat ticks move the marker from running, to ended, to hidden. Icons are
 * either sprites chosen by map type, lock state and progress, or textures downloaded by name when
 * a city event supplies one. A click hands the stored VO to clickHandler, so SetContent must run
 * first.
 */
using UnityEngine;
using System;
using PrideRo;

public class MapListItemView : MonoBehaviour
{
	public UILabel mapName;
	public UISprite status;
	public OTA_UITexture cityStatusOTATexture;
	public GameObject lightEffect;
	public GameObject fullMark;
	public UISprite mainCity;
	public OTA_UITexture cityIconOTATexture;

	public TweenScale focusAnim;
	public UILabel countdown;
	public DownCounting go_timer;

    public OTA_Crest crestPrefab;
    public GameObject crestRoot;
    private OTA_Crest crestObject;
    public GameObject battleFlag;

	private QuestMapVO questMapVO;
    public Action<object> clickHandler;

	private int hideCountdown;
	private int hideDuration;

    /// <summary>
    /// Setting a parent keeps the world transform, so crestRoot is briefly set to unit scale while
    /// the crest is attached. The crest then keeps its prefab scale as its local scale, and the
    /// root's own scale is restored afterwards.
    /// </summary>
    public void Awake()
    {
        Vector3 scale = crestRoot.transform.localScale;
        crestRoot.transform.localScale = Vector3.one;
        crestObject = Instantiate(crestPrefab) as OTA_Crest;
        crestObject.transform.parent = crestRoot.transform; 
        crestObject.transform.localPosition = Vector3.zero;
        crestRoot.transform.localScale = scale;
    }

    /// <summary>
    /// Does nothing until SetContent has stored a VO, and redraws only guild markers, whose crest
    /// and boss flag can change.
    /// </summary>
    public void RefreshGuildMap()
    {
        if(questMapVO == null)
        {
            return;
        }
        if (questMapVO.mapType == "guild")
        {
            SetContent(questMapVO);
        }
    }

	public void SetContent (QuestMapVO obj)
	{
		// A city event with no time left hides the marker before questMapVO is stored, so the item
		// keeps whatever VO it held before.
		if (obj.mapType == "cityEvent" && obj.extraMapInfo.hideCountdown <= 0) {
				this.gameObject.SetActive (false);
				return;
		}
		// Stored before the icon setters run, because SetCityStatusIcon writes hasEnded through
		// this field.
		questMapVO = obj;

		Vector3 tmpPos = gameObject.transform.localPosition;
		tmpPos.x = obj.x * QuestPanelView.XRatio;
		// Map y is negated, so a larger map y puts the marker lower: with a YRatio of 2, y = 10
		// gives a local y of -20.
		tmpPos.y = -obj.y * QuestPanelView.YRatio;
		gameObject.transform.localPosition = tmpPos;

		// Items are reused, so every optional decoration is switched off here and turned back on
		// only by the setters below that need it.
		lightEffect.SetActive (false);
		fullMark.SetActive (false);
		PlayAnim (false);
		countdown.gameObject.SetActive (false);
		this.go_timer.gameObject.SetActive (false);
		go_timer.updateHandler -= this.OnBeat;
		status.gameObject.SetActive (true);
        crestRoot.SetActive(false);
        battleFlag.SetActive(false);

		if (obj.mapType == "cityEvent") {
			this.mapName.text = obj.extraMapInfo.name;
		} else {
            this.mapName.text = DataStr.getString("quest.map.name." + obj.id);
        }

		this.SetCityStatusIcon (obj);
		this.SetCityIcon (obj);

		hideCountdown = -1;
		if (obj.mapType == "cityEvent") {
			hideCountdown = obj.extraMapInfo.hideCountdown - obj.countdown;
			int _timeLeft = obj.extraMapInfo.hideCountdown;
			hideDuration = obj.extraMapInfo.hideDurtion;
			// The timer starts at the full hide countdown; OnBeat subtracts hideDuration when it
			// draws the label.
			SetCountdown ( _timeLeft );
		}

	}

	private void SetCountdown(int timeLeft)
	{
		countdown.gameObject.SetActive(true);
		this.go_timer.gameObject.SetActive (true);
		this.go_timer.timeSecs = timeLeft;
		go_timer.updateHandler += this.OnBeat;			
	}

	/// <summary>
	/// Each tick picks one of three phases from the seconds left. With hideCountdown 3600 and
	/// hideDurtion 600, the label starts at 3000 and runs down. From 600 seconds left it shows
	/// zero, stops the pulse and marks the event ended, and at 0 the marker hides.
	/// </summary>
	void OnBeat(object sender, SimpleEventArgs args)
	{
		int curTime = this.go_timer.timeSecs;
		if (curTime <= 0) {
			this.gameObject.SetActive (false);
		} else if (curTime <= this.hideDuration) {
			this.countdown.text = Utils.FormatDowncount (0);
			PlayAnim(false);
			
			if (this.questMapVO.extraMapInfo != null) {
				this.questMapVO.extraMapInfo.hasEnded = true;
			}
            lightEffect.SetActive(false);

		} else {
			string str = Utils.FormatDowncount (curTime - this.hideDuration);
			Utils.SetLabel (this.countdown, str);
		}
	}

	private void SetCityIcon (QuestMapVO cityVO)
	{
		if (cityVO.mapType == "cityEvent")
		{
			CityEvent_DynamicMapData vo = cityVO.extraMapInfo;
			string iconName = vo.cityIconName;
			if(string.IsNullOrEmpty(iconName))
			{
				this.SetDefaultCityIcon (cityVO);
				return;
			}

			this.mainCity.gameObject.SetActive (false);
			this.cityIconOTATexture.gameObject.SetActive (true);

            string url = OTA_UITexture.GetQuestCityIconURL(iconName);
            int version = GDSProxy.Instance.GetOTAResVersion(iconName, "4");
            // Icon category "4" selects the resource version; when the texture arrives,
            // OTACityIconDownloadedCallback sizes the marker to it.
            this.cityIconOTATexture.SetCityIconOnMap(url, version, false, OTACityIconDownloadedCallback);
		} else {
			this.SetDefaultCityIcon (cityVO);
		}
	}

	/// <summary>
	/// Sets the x and y scale to the downloaded image's width and height in pixels, skipping a
	/// marker that no longer exists.
	/// </summary>
	private void OTACityIconDownloadedCallback(Texture tex)
	{
        if (this.cityIconOTATexture != null)
        {
            Vector3 tmpScale = this.cityIconOTATexture.transform.localScale;
            tmpScale.x = tex.width;
            tmpScale.y = tex.height;
            this.cityIconOTATexture.transform.localScale = tmpScale;
        }
	}

	private void SetDefaultCityIcon (QuestMapVO cityVO)
	{
        cityIconOTATexture.gameObject.SetActive(false);
        // Map "0_0" shows one of two sprites chosen by the player's clan value, regardless of
        // imageType.
        if (cityVO.id == "0_0"){
            if(PlayerInfoProxy.GetPlayerInfo().clan == 1){
                mainCity.spriteName = "quest_map_camelot";
            }
            else{
                mainCity.spriteName = "quest_map_druid";
            }
            mainCity.gameObject.SetActive(true);
            mainCity.MakePixelPerfect();
        }else{
            // Values outside 0 to 3 leave mainCity's sprite and visibility as they were.
            switch (cityVO.imageType)
            {
            case 0:
                this.mainCity.spriteName = "quest_map_city";
                this.mainCity.gameObject.SetActive(true);
                this.mainCity.MakePixelPerfect();
                break;
            case 1:
                this.mainCity.spriteName = "quest_map_guildBoss";
                this.mainCity.gameObject.SetActive(true);
                this.mainCity.MakePixelPerfect();
                break;
            case 2:
                this.mainCity.spriteName = "quest_map_city_2";
                this.mainCity.gameObject.SetActive(true);
                this.mainCity.MakePixelPerfect();
                break;
            case 3:
                this.mainCity.spriteName = "quest_map_guildBoss_2";
                this.mainCity.gameObject.SetActive(true);
                this.mainCity.MakePixelPerfect();
                break;
            default:
                break;
            }
        }
	}

	private void SetCityStatusIcon (QuestMapVO cityVO)
	{
		if (cityVO.mapType == "cityEvent")
		{
			CityEvent_DynamicMapData vo = cityVO.extraMapInfo;
			string iconName = vo.eventIconName;
			if(string.IsNullOrEmpty(iconName))
			{
				this.SetDefaultCityStatusIcon (cityVO);
				return;
			}
			this.status.gameObject.SetActive (false);
			this.cityStatusOTATexture.gameObject.SetActive (true);

            string url = OTA_UITexture.GetQuestCityStatusURL(iconName);
            int version = GDSProxy.Instance.GetOTAResVersion(iconName, "4");
            this.cityStatusOTATexture.SetCityIconOnMap(url, version, false, null);

			// True when the hide phase is longer than the time left, so the event is already past
			// its active part at setup; for example, 300 seconds left against a 600-second hide
			// phase.
			bool hideEnd = cityVO.mapType == "cityEvent"
						&& cityVO.extraMapInfo != null 
						&& cityVO.extraMapInfo.hideDurtion > cityVO.extraMapInfo.hideCountdown;

			this.lightEffect.SetActive( !hideEnd );
			this.PlayAnim( !hideEnd );

			if( hideEnd )
			{
				this.questMapVO.extraMapInfo.hasEnded = true;
			}
		} else {
			this.SetDefaultCityStatusIcon (cityVO);
		}
	}

	private void SetDefaultCityStatusIcon (QuestMapVO obj)
	{
		this.cityStatusOTATexture.gameObject.SetActive (false);
		if (obj.mapType == "cityEvent") {
			// A zero countdown selects the ended sprite, and only an unlocked, running event gets
			// the light and pulse.
			bool end = obj.countdown == 0;
			if (obj.locked) {
				this.status.spriteName = "quest_status_1";
			} else{
				if(!end){
					this.status.spriteName = "quest_status_event_3";
					lightEffect.SetActive(true);
					PlayAnim(true);
				}else{
					this.status.spriteName = "quest_status_event_4";
				}
			}
		} else {
            QuestMapVO vo = obj;
            if (vo.mapType == "guild"){
                if (vo.locked){
                    this.status.spriteName = "quest_status_boss_3";
                }else{
                    // An unlocked guild map shows its crest in place of the status sprite; the
                    // battle flag and pulse appear whenever bossStatus is non-zero.
                    this.status.gameObject.SetActive(false);
                    crestRoot.SetActive(true);
                    crestObject.SetContent(vo.crest);
                    battleFlag.SetActive(vo.bossStatus != 0);
                    PlayAnim(vo.bossStatus != 0);
                }
            }else{
                if (vo.locked){
                    this.status.spriteName = "quest_status_1";
                }else if (vo.stepProgress < 100){
                    this.status.spriteName = "quest_status_2";
                    lightEffect.SetActive(true);
                    PlayAnim(true);
                }else if (vo.stepProgress >= 100){
                    this.status.spriteName = "quest_status_3";
                    if (vo.cardProgress >= 100){
                        fullMark.SetActive(true);
                    }
                }
            }
		}
		this.status.MakePixelPerfect ();
	}

	public void PlayAnim (bool on)
	{
		this.focusAnim.enabled = on;
	}

	/// <summary>
	/// NGUI sends OnClick here; clickHandler must be assigned, and it receives the VO from the last
	/// SetContent call that did not hide the marker.
	/// </summary>
	private void OnClick ()
	{
		this.clickHandler (this.questMapVO);
	}
}

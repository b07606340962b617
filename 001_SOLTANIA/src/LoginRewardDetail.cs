/*
 * Popup for the daily login reward. SetContent fills a "today" and a "tomo" slot from two
 * DailyBonusVO entries, each as a card instantiated from cardPrefab or as an item icon, then
 * activates the object. While active, Update runs a fixed sequence of timed fades, one stage per
 * frame because of the else-if chain. The last stage waits for bReachEndPos, which
 * OnTweenPositionFinished sets. OnEnable and OnDisable reset alphas, the tween and label colours.
 * Show(false), also reached by a click, clears timers, labels, icons and the instantiated cards.
 */
using UnityEngine;
using PrideRo;

public class LoginRewardDetail : MonoBehaviour
	{
        public EXT_UITexture bgTexture;
        public EXT_UITexture spinBG;               

        public Card cardPrefab;
        public Card todayCard;
        public Card tomoCard;
        public EXT_UITiledSprite border1;
        public EXT_UITiledSprite border2;
        public UILabel titleLabel;
        public UITexture bgBlack;
        /// <summary>
        /// Fade durations in seconds paired with elapsed counters; ClearTimer zeroes all the
        /// counters, so a later show replays the sequence.
        /// </summary>
        private float bgBlackFadeTime = 0.5f;
        private float bgBlackTimer = 0f;
        private float bgFadeTime = 0.5f;
        private float bgTimer = 0f;
        /// <summary>
        /// Start and end of the position tween set up in OnEnable; only x changes, from 365 to 250.
        /// </summary>
        private Vector3 startPos = new Vector3(365, -45.5f, 0f);
        private Vector3 endPos = new Vector3(250, -45.5f, 0f);
        
        private DailyBonusVO todayVO;
        private DailyBonusVO tomoVO;

        public EXT_UITexture todayItemIcon;
        public UILabel todayRewardQnyLabel;
        public EXT_UITexture tomoItemIcon;
        public UILabel tomoRewardQnyLabel;

        
        public EXT_UITiledSprite checkMark;

        public EXT_UITexture bgMask;
        public GameObject detial;

        public GameObject todayGO;
        public GameObject tomoGO;

        public TweenAlpha spinBGTween;
        /// <summary>
        /// Restored to today0 and today1 in OnDisable after OnTweenPositionFinished turned them
        /// white.
        /// </summary>
        private Color fontYellowColor = new Color(1.0f, 0.81960785f, 0.5647059f, 1f);
        public GameObject tomoGOParent;
        
        public GameObject todayGOParent;

		public UILabel today0;
		public UILabel today1;
		public UILabel tomo;
        public UILabel bottom;
        public UILabel tomo1;

        public TweenPosition tweenPos;
        /// <summary>
        /// Gates the check-mark stage in Update; it is set only in OnTweenPositionFinished and
        /// cleared in OnDisable.
        /// </summary>
        private bool bReachEndPos = false;

        private float checkMarkFadeTime = 1.0f;
        private float checkMarkTimer = 0f;
        private float activeTimer = 0f;

        private float todayCardTimer = 0f;

		void Awake()
		{
			// Both overlays get their own material with this shader and start fully transparent,
			// so the first Update stage fades bgBlack in from 0.
			Shader shader = Shader.Find("Unlit/Transparent Colored");
            bgBlack.material = new Material(shader);
            bgBlack.color = new Color(0.01f, 0.02f, 0.01f, 0f);

            bgMask.material = new Material(shader);
            bgMask.color = new Color(0.1f, 0.1f, 0.1f, 0f);
		}

        // Use this for initialization
		void Start () {

            // Hides today's widgets and any card before the first frame.
            SetChildAlpha(todayGOParent, 0f, false);
            if (todayCard != null)
            {
                todayCard.SetAlpha(0f);    
            }
            
		}

        /// <summary>
        /// Called only from Show(false); the next time the object is shown, the whole fade sequence
        /// restarts from its first stage.
        /// </summary>
        private void ClearTimer()
        {
            bgBlackTimer = 0f;
            bgTimer = 0f;
            checkMarkTimer = 0f;
            activeTimer = 0f;
            todayCardTimer = 0f;
        }

		// Update is called once per frame
		void Update () {
            // Only one stage advances per frame, in order: bgBlack, bgTexture, today slot, then
            // check mark. Mathf.Lerp clamps its factor to [0, 1], so an overshooting timer still
            // yields the end value.
            float alpha = 1;
            if (bgBlackTimer < bgBlackFadeTime)
            {
                bgBlackTimer += Time.deltaTime;

                // The dark overlay ends at about 0.86 alpha; for example, 0.25 s into the 0.5 s
                // fade gives factor 0.5 and alpha about 0.43.
                alpha = Mathf.Lerp(0f, 0.85882354f, bgBlackTimer / bgBlackFadeTime);
                bgBlack.alpha = alpha;
            }
            else if (bgTimer < bgFadeTime)
            {
                bgTimer += Time.deltaTime;

                alpha = Mathf.Lerp(0f, 1, bgTimer / bgFadeTime);
                bgTexture.alpha = alpha;
            }
            else if (todayCardTimer < 1f && todayGOParent.gameObject.activeSelf)
            {
                // On the first frame of this stage only, the detial object is shown.
                if (todayCardTimer == 0f)
                {
                    detial.SetActive(true);
                }
                todayCardTimer += Time.deltaTime;
                alpha = Mathf.Lerp(0f, 1, todayCardTimer / 1f);
                // careTag is true, so widgets tagged "dontfade" keep their alpha.
                SetChildAlpha(todayGOParent, alpha, true);
                if (todayCard != null)
                {
                    todayCard.SetAlpha(alpha);    
                }
            }
            else if (checkMarkTimer < checkMarkFadeTime && bReachEndPos)
            {
                checkMarkTimer += Time.deltaTime;
                alpha = Mathf.Lerp(0f, 1f, checkMarkTimer / checkMarkFadeTime);
                // The mask runs 0.35 behind the others, from -0.35 to 0.65, so it stays at least
                // partly see-through.
                bgMask.alpha = alpha - 0.35f;
                checkMark.alpha = alpha;
                SetChildAlpha(tomoGOParent, alpha);
                SetChildAlpha(bottom.gameObject, alpha);
                if (tomoCard != null)
                {
                    tomoCard.SetAlpha(alpha);
                }
            }
		}

        private void SetChildAlpha(GameObject go, float alpha, bool careTag = false)
        {
            // GetComponentsInChildren also returns a widget on go itself, and by default skips
            // inactive children.
            UIWidget[] widgetChilds = go.GetComponentsInChildren<UIWidget>();
            foreach (UIWidget item in widgetChilds)
            {
                if (careTag && item.gameObject.tag == "dontfade")
                {
                    continue;
                }
                item.alpha = alpha;
            }
        }

        public void OnEnable()   
        {
            // Each enable reloads the background, hides the check mark and tomo items, reactivates
            // the today parent at alpha 0 and restarts the tween from startPos.
            bgTexture.setTexturePath("UI/combo_bg");
            bgTexture.alpha = 0;
            checkMark.alpha = 0;
            if (tweenPos != null)
            {
                tweenPos.from = this.startPos;
                tweenPos.to = this.endPos;
                tweenPos.Play(true);    
            }
            SetChildAlpha(tomoGOParent, 0f);
            if (tomoCard != null)
            {
                tomoCard.SetAlpha(0f);
            }
            SetChildAlpha(bottom.gameObject, 0f);
            todayGOParent.SetActive(true);
            SetChildAlpha(todayGOParent, 0f);
            if (todayCard != null)
            {
                todayCard.SetAlpha(0f);   
            }

            
        }

        public void OnDisable()  
        {
            // Unloads the texture OnEnable loaded, then resets the tween and the flag so the next
            // enable replays the slide.
            TextureHelper.UnloadTexture(bgTexture);
            this.tweenPos.ResetToBegin();
            bReachEndPos = false;
            SetChildAlpha(tomoGOParent, 0f);
            if (tomoCard != null)
            {
                tomoCard.SetAlpha(0f);
            }
            SetChildAlpha(todayGOParent, 0f);
            if (todayCard != null)
            {
                todayCard.SetAlpha(0f);
            }
            todayGOParent.SetActive(false);
            SetChildAlpha(bottom.gameObject, 0f);
            bgMask.alpha = 0f;
            // Undoes OnTweenPositionFinished's white labels and hidden today1.
            this.today0.color = this.fontYellowColor;
			this.today1.color = this.fontYellowColor;
            this.today1.gameObject.SetActive(true);
            this.spinBGTween.ResetToBegin();

        }

        public void OnTweenPositionFinished()
        {
            // From here Update can run the check-mark stage. Tomo items are forced to 0 so that
            // stage fades them in from nothing, while today's slot snaps to fully visible.
            bReachEndPos = true;
            SetChildAlpha(tomoGOParent, 0f);
            if (tomoCard != null)
            {
                tomoCard.SetAlpha(0f);
            }

            SetChildAlpha(todayGOParent, 1f, true);
            if (todayCard != null)
            {
                todayCard.SetAlpha(1f);
            }
            
            SetChildAlpha(bottom.gameObject, 0f);
            this.today0.color = Color.white;
            this.today1.gameObject.SetActive(false);
			this.today1.color = Color.white;
        }

        private void SetText(int today)
        {
            titleLabel.SetLabel(DataStr.getString("login.statusReward.title", today));
        }
        
        private void DestroyCards()
        {
            if (todayCard != null && todayCard.gameObject != null)
            {
                Destroy(todayCard.gameObject);
            }
            if (tomoCard != null && tomoCard.gameObject != null)
            {
                Destroy(tomoCard.gameObject);
            }
        }

        /// <summary>
        /// Both arguments must be non-null, because today.day and tomo.reward are read without
        /// checks. Only card[0] or extra[0] of each reward is used, and a card takes precedence
        /// over extra.
        /// </summary>
        public void SetContent(DailyBonusVO today, DailyBonusVO tomo)
        {
            this.todayVO = today;
            this.tomoVO = tomo;
            // Borders fall back to normal1 when there is no card to take a border type from.
            border1.spriteName = BorderSpriteName.normal1;
            border2.spriteName = BorderSpriteName.normal1;
            SetText(today.day);
            if (today.reward != null && today.reward.card != null && today.reward.card.Length > 0)
            {
                border1.spriteName = BorderSpriteName.getSpriteByBorderType1(today.reward.card[0].borderType);
                todayCard = Instantiate(cardPrefab) as Card;
                todayCard.transform.parent = todayGO.transform;
                todayCard.transform.localPosition = new Vector3(0, 0, 0);
                todayCard.transform.localScale = new Vector3(1, 1, 1);
                todayCard.mSize = Card.CardSizeT.SIZE_126_126;
                todayCard.SetContent(today.reward.card[0]);
                // The quantity label is set only above 1, from qny for cards and from count for
                // extra items; qny 3 shows "X 3", while qny 1 leaves the label as it was.
                if (today.qny > 1)
                {
                    todayRewardQnyLabel.text = "X " + today.qny;
                }
            }
            else if (today.reward != null && today.reward.extra != null && today.reward.extra.Length > 0)
            {
                LoginRewardVO temp = new LoginRewardVO();
                temp.setValue(today.reward.extra[0].type, today.reward.extra[0].subtype, today.reward.extra[0].count);
                // fixData fills fix_icon, which supplies the icon path below.
                temp.fixData();
                todayItemIcon.setTexturePath(temp.fix_icon);

                if (temp.count > 1)
                {
                    todayRewardQnyLabel.text = "X " + temp.count;
                }
            }


            if (tomo.reward != null && tomo.reward.card != null && tomo.reward.card.Length > 0)
            {
                border2.spriteName = BorderSpriteName.getSpriteByBorderType1(tomo.reward.card[0].borderType);
                tomoCard = Instantiate(cardPrefab) as Card;
                tomoCard.transform.parent = tomoGO.transform;
                tomoCard.transform.localPosition = new Vector3(0, 0, 0);
                tomoCard.transform.localScale = new Vector3(1, 1, 1);
                tomoCard.mSize = Card.CardSizeT.SIZE_126_126;
                tomoCard.SetContent(tomo.reward.card[0]);
                if (tomo.qny > 1)
                {
                    tomoRewardQnyLabel.text = "X " + tomo.qny;
                }
            }
            else if (tomo.reward != null && tomo.reward.extra != null && tomo.reward.extra.Length > 0)
            {
                // A card still held in tomoCard is destroyed when this slot shows an item instead.
                if (tomoCard != null && tomoCard.gameObject!= null)
                {
                    Destroy(tomoCard.gameObject);
                }
                LoginRewardVO temp = new LoginRewardVO();
                temp.setValue(tomo.reward.extra[0].type, tomo.reward.extra[0].subtype, tomo.reward.extra[0].count);
                temp.fixData();
                tomoItemIcon.setTexturePath(temp.fix_icon);

                if (temp.count > 1)
                {
                    tomoRewardQnyLabel.text = "X " + temp.count;
                }
            }

            spinBG.setTexturePath("Effect/box_light_big");
            spinBG.alpha = 0;
            // Activating the object runs OnEnable, which resets alphas and starts the tween.
            this.Show(true);
        }

        public void Show(bool flag)
        {
            // On hide the object is deactivated first, so OnDisable runs before the cleanup below.
            this.gameObject.SetActive(flag);
            if (flag == false)
            {
                ClearTimer();
                tomoRewardQnyLabel.text = string.Empty;
                todayRewardQnyLabel.text = string.Empty;
                tomoItemIcon.setTexture((Texture)null);
                todayItemIcon.setTexture((Texture)null);
                // Cards are destroyed here, so each SetContent instantiates new ones.
                DestroyCards();
            }
            else
            {
                if (tomoCard != null)
                {
                    tomoCard.SetAlpha(0);
                }
            }

            
        }

        public void OnClick()
        {
            this.Show(false);
        }
	}

/*
 * Shows one day of a subscription reward calendar. SetContent fills the labels, the card or item
 * icon, and the dim mask from a SubscriptionRewardItemVO. startAnimate later plays the transition
 * for the FirstMiss and FirstGet statuses and then rewrites them to Miss and Get. Awake gives the
 * dim mask a material of its own, and OnDestroy releases it. Clicking an item whose reward is a
 * card sends showCardBrowser with that card.
 */
using UnityEngine;
using System.Collections;

public class SubscriptionRewardItem : MonoBehaviour
{

    public UITexture dimMask;
    public EXT_UITiledSprite getCheck;
    public EXT_UITiledSprite goldenRing;
    public UILabel todayLabel;
    public UILabel dayNumLabel;
    public UILabel labelQny;
    public EXT_UITexture itemIcon;
    public Card cardItem;
    public EXT_UITiledSprite unknowIocon;

    /// <summary>
    /// Set by SetContent. onClick and doStartAnimate read it directly, so SetContent must have run
    /// with a non-null value before either one is called.
    /// </summary>
    private SubscriptionRewardItemVO data;

    private Vector3 checkOriginalScale;

    private Material dimMaskMaterial;

    void Awake()
    {
        //init value
        checkOriginalScale = getCheck.transform.localScale;
        
        initDimMask();
    }

    void Start()
    {
        // Hooks clicks through the UIEventListener that must already be on this GameObject.
        this.gameObject.GetComponent<UIEventListener>().onClick += onClick;
    }

    void Update()
    {

    }

    public void onClick(GameObject obj)
    {
        //if have, pop card browser

        if (data.reward != null && data.reward.card != null)
        {
            ApplicationFacade.Instance.SendNotification("showCardBrowser", data.reward.card);
        }
        
    }

    /// <summary>
    /// Null content is stored and the method returns at once, leaving the previous visuals on
    /// screen.
    /// </summary>
    public void SetContent(SubscriptionRewardItemVO content)
    {
        data = content;
        if(data == null){
            return;
        }

        //judge new
        if (data.isToday)
        {
            getCheck.alpha = 0;
            unknowIocon.gameObject.SetActive(false);
            
            todayLabel.gameObject.SetActive(true);
            dayNumLabel.gameObject.SetActive(false);
            goldenRing.gameObject.SetActive(true);
        }
        else
        {
            todayLabel.gameObject.SetActive(false);
            dayNumLabel.gameObject.SetActive(true);
            dayNumLabel.text = data.day.ToString();

           goldenRing.gameObject.SetActive(false);
        }

        if (data.reward != null)
        {
            // A card reward renders through cardItem. Otherwise an extra reward hides the card
            // image and gets its icon path from a LoginRewardVO built from its type, subtype and
            // count.
            if (data.reward.card != null)
            {
                cardItem.SetContent(data.reward.card, null,false,false);
            }
            else if (data.reward.extra != null)
            {
                cardItem.image.gameObject.SetActive(false);
                LoginRewardVO supData = new LoginRewardVO();
                supData.setValue(data.reward.extra.type, data.reward.extra.subtype, data.reward.extra.count);
                supData.fixData();
                itemIcon.setTexturePath(supData.fix_icon);
            }
        }        

        //set rewarded nums
        if (data.reward != null)
        {
            labelQny.text = "×" + data.reward.count.ToString();
        }
        //set unknow icon hide
        unknowIocon.gameObject.SetActive(false);

        // Default end look: no check and a dim mask at 178/255 (about 0.70) alpha. FirstMiss and
        // FirstGet match no branch below, so they keep this dimmed look until doStartAnimate runs.
        getCheck.alpha = 0;
        dimMask.alpha = 178f / 255;
        if (data.status == SubscripitonRewardItemStatus.Get) // end sate
        {
            getCheck.alpha = 1;
        }
        else if (data.status == SubscripitonRewardItemStatus.Miss) // end sate
        {
            //do nothing;
        }
        else if (data.status == SubscripitonRewardItemStatus.Locked)
        {
            dimMask.alpha = 0;
        }
        else if(data.status == SubscripitonRewardItemStatus.UnKnow)
        {
            // UnKnow hides both the card image and the item icon and shows only the unknown-day
            // icon, undimmed.
            cardItem.image.gameObject.SetActive(false);
            unknowIocon.gameObject.SetActive(true);
            dimMask.alpha = 0;
            itemIcon.enabled = false;
        }
        
    }

    public void startAnimate(float delay)
    {
        // Invoke resolves the method by its name string, so doStartAnimate must keep that exact
        // name.
        this.Invoke("doStartAnimate", delay);
    }

    private void doStartAnimate()
    {
        // Moves the mask to 0 and lets the coroutine raise it back to the dimmed level. The status
        // then becomes Miss, so a second call does nothing.
        if (data.status == SubscripitonRewardItemStatus.FirstMiss) // miss in animation time
        {
            //animate fade out dim
            dimMask.alpha = 0;
            StartCoroutine("dimMaskFadeOut");
            data.status = SubscripitonRewardItemStatus.Miss;
        }
        else if (data.status == SubscripitonRewardItemStatus.FirstGet) // get in animation time
        {
            getCheck.alpha = 0;
            dimMask.alpha = 0;
            // Both mask and check start at 0; getCheckFadeIn is scheduled through Invoke rather
            // than called directly.
            this.Invoke("getCheckFadeIn", 0);
            data.status = SubscripitonRewardItemStatus.Get;

        }

    }

    private void getCheckFadeIn()
    {
        // Relies on TweenAlpha and TweenScale components already being on getCheck; enabling them
        // starts the check's fade and scale-in.
        getCheck.GetComponent<TweenAlpha>().enabled = true;
        getCheck.GetComponent<TweenScale>().enabled = true;

    }

    /// <summary>
    /// Raises alpha from 0 to 178/255 in 21 steps, 0.05 s apart, which takes about 1.05 s. Step 10
    /// gives 10/20 × 178/255 ≈ 0.35.
    /// </summary>
    private IEnumerator dimMaskFadeOut()
    {
        for (int i = 0; i <= 20; i++)
        {
            dimMask.alpha = i / 20f * 178f / 255;
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Each item gets a new material with the Unlit/Transparent Colored shader. The colour starts
    /// near-black with zero alpha, so the mask is invisible until SetContent sets its alpha.
    /// </summary>
    private void initDimMask()
    {
        Shader itemShader = Shader.Find("Unlit/Transparent Colored");
        dimMaskMaterial = new Material(itemShader);
        dimMask.material = dimMaskMaterial;

        dimMask.color = new Color(0.1f, 0.1f, 0.1f, 0);
    }

    void OnDestroy()
    {
        // Frees the material made in initDimMask, because runtime-created materials are not
        // released along with the GameObject.
        if (dimMaskMaterial != null)
        {
            Destroy(dimMaskMaterial);
            dimMaskMaterial = null;
        }
    }
}

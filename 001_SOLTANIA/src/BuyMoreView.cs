/*
 * Animates a gem-purchase button and turns its click into a "module_buy_gems" notification. Start
 * wires up the click and starts a seven-second loop. In that loop, SparkShine chains timed Invoke
 * calls: spark at 0s, star1 at 0.8s, star2 at 1.8s, the light sweep at 2.8s, and both stars hidden
 * at 3.8s.
 */
using UnityEngine;

public class BuyMoreView : MonoBehaviour
{
	public GameObject star1;
	public GameObject star2;
    public TweenPosition lightTween;
	private TweenScale star1Tween;
    private TweenRotation star1TweenRot;
    private TweenScale star1TweenScale;
	public TweenScale star2Tween;
    private TweenRotation star2TweenRot;
    private TweenScale star2TweenScale;
	public TweenAlpha sparkTween;

    // Use this for initialization
    void Start()
    {
        // Adding the message component at runtime routes this object's clicks to OnBuyClick by
        // method name, so renaming that method silently breaks the click.
        UIButtonMessage btnMsg = gameObject.AddComponent<UIButtonMessage>();
        btnMsg.target = gameObject;
        btnMsg.functionName = "OnBuyClick";
        btnMsg.trigger = UIButtonMessage.Trigger.OnClick;

        InvokeRepeating("SparkShine", 0f, 7f);

        // The tweens are looked up once here, so star1 and star2 must already carry TweenRotation
        // and TweenScale components when Start runs.
        star1TweenRot = star1.GetComponent<TweenRotation>();
        star1TweenScale = star1.GetComponent<TweenScale>();
        star2TweenRot = star2.GetComponent<TweenRotation>();
        star2TweenScale = star2.GetComponent<TweenScale>();
    }

    void OnBuyClick()
    {
        ApplicationFacade.Instance.SendNotification("module_buy_gems");
    }

    void Update()
    {
    }

	void SparkShine()
	{
		sparkTween.ResetToBegin();
		sparkTween.Play(true);
        Invoke("ShineStar1", 0.8f);
    }

    void ShineStar1()
    {
        star1.SetActive(true);
        star1TweenRot.ResetToBegin();
        star1TweenRot.Play(true);
        star1TweenScale.ResetToBegin();
        star1TweenScale.Play(true);

        // These delays count from this call, so with the 0.8s offset each cycle ends 3.8s after
        // the spark, well inside the 7s repeat.
        Invoke("ShineStar2", 1f);
        Invoke("LightFluid", 2f);
        Invoke("ShineEnd", 3f);
    }

    void ShineStar2()
    {
        star2.SetActive(true);
        star2TweenRot.ResetToBegin();
        star2TweenRot.Play(true);
        star2TweenScale.ResetToBegin();
        star2TweenScale.Play(true);
    }

    void LightFluid()
    {
        if (lightTween != null)
        {
            lightTween.ResetToBegin();
            lightTween.Play(true);
        }
    }
	
	public void ShineEnd()
	{
		star1.SetActive(false);
		star2.SetActive(false);
	}
}

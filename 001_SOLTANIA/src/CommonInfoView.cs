/*
 * Tip text label whose depth and display time come from each CommonInfoTipVO. A TweenAlpha on the
 * same object fades it, and FadeOutFinished hides the object and resets the tween.
 */
using UnityEngine;



public class CommonInfoView : MonoBehaviour 
{
    private CommonInfoTipVO data;

    /// <summary>
    /// Caches the tween's original delay on the first SetContent. Example: with a prefab delay of
    /// 2, a tip with showTime 5 gets delay 5, and a later tip with showTime 0 gets 2 back.
    /// </summary>
    private float? defaultDelay;

    public UILabel desc;

	#region 生命周期

    private void Awake()
    {

    }

    private void OnEnable()
    {
    }

    private void Update()
    {
    }

    private void Start()
    {
       
    }
    #endregion

    public void SetContent(CommonInfoTipVO data)
    {
        Vector3 pos = this.gameObject.transform.localPosition;
        pos.z = data.z;
        this.gameObject.transform.localPosition = pos;
        desc.text = data.infoText;
        if (defaultDelay == null)
            defaultDelay = this.gameObject.GetComponent<TweenAlpha>().delay;
        if (data.showTime > 0)
            this.gameObject.GetComponent<TweenAlpha>().delay = data.showTime;
        else
            this.gameObject.GetComponent<TweenAlpha>().delay = defaultDelay.Value;
    }

    public void FadeOutFinished()
    {
        this.gameObject.SetActive(false);
        this.gameObject.GetComponent<TweenAlpha>().Reset();
    }
}

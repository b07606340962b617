using UnityEngine;



public class CommonInfoView : MonoBehaviour 
{
    private CommonInfoTipVO data;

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
        if (data.showTime > 0)
            this.gameObject.GetComponent<TweenAlpha>().delay = data.showTime;
    }

    public void FadeOutFinished()
    {
        this.gameObject.SetActive(false);
        this.gameObject.GetComponent<TweenAlpha>().Reset();
    }
}

/*
 * Each frame, mAlpha is copied onto a UI widget's color alpha, so animating that value fades the
 * widget; when onAnimEnd runs, a named message goes to a receiver.
 */
using UnityEngine;

public class AnimControl : MonoBehaviour
{
    public UIWidget alphaTarget;
    public GameObject eventReceiver;
    public string     callWhenFinished;

    //私有变量
    Vector3 mPos;

    public float mAlpha = 1f;

    //此处为本类的初始化函数
    void Awake()
    {
        // 初始化alpha对象
        if (alphaTarget == null)
        {
            // With no widget here either, Update skips the fade.
            alphaTarget = gameObject.GetComponent<UIWidget>();
        }

        mPos = this.transform.localPosition;
    }

    // Use this for initialization
    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {
        // 设置透明度
        if (alphaTarget != null)
        {
            Color newColor = alphaTarget.color;
            // Only alpha changes; the widget's RGB stays.
            newColor.a = mAlpha;
            alphaTarget.color = newColor;
        }
    }

    void onAnimEnd()
    {
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
        {
            // Passes this component as the argument, and a missing handler raises no error.
            eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
        }
    }

}

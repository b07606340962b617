/*
 * Shows a toast message that slides up from below the screen. OnEnable loads the background
 * texture. SetContent activates the object, sets the text and starts the TweenPosition.
 * FadeOutFinished hides the object, resets its TweenAlpha and destroys it; the OnDisable this
 * triggers unloads the texture and clears the text.
 */
using System;
using UnityEngine;

public class GoogleQuestToast : MonoBehaviour
{
    public UITexture bg;
    public UILabel message;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
    void OnEnable()
    {
        TextureHelper.SetTexture(bg, TextureManager.Instance.GetTexture("UI/google_quest_toast_bg"));
    }
    void OnDisable()
    {
        TextureHelper.UnloadTexture(bg);
        message.text = string.Empty;

    }
    public void SetContent(string msg)
    {
        gameObject.SetActive(true);
        message.text = msg;
        PlayAnim();
    }
    public void FadeOutFinished()
    {
        gameObject.SetActive(false);
        gameObject.GetComponent<TweenAlpha>().Reset();
        UnityEngine.Object.Destroy(this.gameObject);
    }
    public void PlayAnim()
    {
        // For a 1280x720 screen, the toast moves from (640, -848, -400) to (640, -592, -400),
        // which is 256 units upward.
        Vector3 start = new Vector3(UIRoot.screenWidth / 2, -UIRoot.screenHeight - 128, -400);
        Vector3 end = new Vector3(UIRoot.screenWidth / 2, -UIRoot.screenHeight + 128, -400);
        HDebug.Log("Screen width:" + UIRoot.screenWidth + ", height:" + UIRoot.screenHeight);

        TweenPosition tp = gameObject.GetComponent<TweenPosition>();
        if (tp != null)
        {
            tp.from = start;
            tp.to = end;
            tp.Play(true);
        }
        HDebug.Log(" start:"+start);
        HDebug.Log(" end:" + end);
    }
}

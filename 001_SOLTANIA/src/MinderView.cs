/*
 * Pulses a tip. Enabling plays the scale tween forward and starts the position tween, and each
 * finished position pass calls OnPingpongOver. That handler toggles the position tween again until
 * a click or the tenth pass, then plays the scale tween in reverse.
 */
using UnityEngine;

public class MinderView : MonoBehaviour
{
    private TweenScale aniScale;
    private TweenPosition aniPosition;
    private int nCount;
    private bool bStop;

    void Awake()
    {
        aniScale = this.GetComponent <TweenScale>();
        aniPosition = this.GetComponentInChildren<TweenPosition>();
        aniPosition.eventReceiver = this.gameObject;
        aniPosition.callWhenFinished = "OnPingpongOver";
        
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnClick()
    {
        bStop = true;
    }

    void OnEnable()
    {
        bStop = false;
        nCount = 0;
        aniScale.Play(true);
        aniPosition.Toggle();
    }


    void OnDisable()
    {
    }

	public void OnPingpongOver() {
        // When bStop is set the counter is not incremented, because of short-circuit evaluation.
        if (bStop || (++nCount == 10))
        {
            aniScale.Play(false);
        }
        else
        {
            aniPosition.Toggle();
        }
    }

    public void ShowTip()
    {
        // Activation triggers OnEnable, which resets the count and restarts both tweens.
        this.gameObject.SetActive(true);
    }
}

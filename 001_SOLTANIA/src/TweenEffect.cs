/*
 * Replays every TweenPosition and TweenAlpha on this object each time it is enabled, and resets
 * them when it is disabled, so the effect starts over on each show.
 */
using UnityEngine;

public class TweenEffect : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    public void OnDisable()
    {
        TweenPosition[] Ts = this.GetComponents<TweenPosition>();
        foreach (TweenPosition tp in Ts)
        {
            tp.Reset();
        }

        TweenAlpha[] As = this.GetComponents<TweenAlpha>();
        foreach (TweenAlpha ta in As)
        {
            ta.Reset();
        }
    }

    public void OnEnable()
    {
        TweenPosition[] Ts = this.GetComponents<TweenPosition>();
        foreach (TweenPosition tp in Ts)
        {
            tp.Play(true);
        }
        TweenAlpha[] As = this.GetComponents<TweenAlpha>();
        foreach (TweenAlpha ta in As)
        {
            ta.Play(true);
        }
    }
}

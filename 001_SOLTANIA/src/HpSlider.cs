/*
 * Animates a UI slider toward a target value in equal per-frame steps, with the step count derived
 * from the current frame rate.
 */
using UnityEngine; 

public class HpSlider : MonoBehaviour {
	
	public UISlider slider;
	public int durationMs = 250;
	private float slope;
	private float final_value;
	private int nCount;
	private int nFrame;
	// Use this for initialization
	
	private void Awake()
	{
		slider.sliderValue = 1;
	}
	// Update is called once per frame
	private void Update () 
	{
		if(nCount++ < nFrame)
		{
			slider.sliderValue += slope;
			if(nCount == nFrame)
			{
				slider.sliderValue = final_value;
			}
		}
	}
	
	public void SetValue(float v, int durationMS = 300)
	{
		final_value = v;
		// At 60 fps and 300 ms this gives 18 frames. The slope is the remaining gap divided by
		// that count, and the last frame snaps to the exact target to cancel drift.
		nFrame = Mathf.Max(1, System.Convert.ToInt32((FPSDisplay.currentFps / 1000f) * durationMS));
		slope = (final_value - slider.sliderValue) / nFrame;
		nCount = 0;
	}
	
	public float sliderValue
	{
		get{
			return final_value;
		}
		set{
			// The setter clamps to between float.Epsilon and 1.001; the getter returns the target,
			// not the value shown mid-animation.
			value = Mathf.Max(Mathf.Min(value, 1.001f), float.Epsilon);
			SetValue(value, durationMs);
		}
	}
}

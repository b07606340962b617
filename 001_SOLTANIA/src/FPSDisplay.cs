/*
 * Measures the frame rate and runs delayed callbacks (SetTimeout, in milliseconds). It creates
 * its own persistent object the first time a timeout is set and none is in the scene.
 * showFPSInDebug logs the rate at each measurement.
 */
using System;
using System.Collections;
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
	public static bool showFPSInDebug = false;
	public static int currentFps = 30;

	private static FPSDisplay mInstance;

	private const float SampleSeconds = 0.5f;
	private int mFrames;
	private float mSampleTime;

	private static FPSDisplay Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(FPSDisplay)) as FPSDisplay;
			}
			if (mInstance == null)
			{
				GameObject go = new GameObject("FPSDisplay");
				DontDestroyOnLoad(go);
				mInstance = go.AddComponent<FPSDisplay>();
			}
			return mInstance;
		}
	}

	public static void SetTimeout(int milliseconds, Action callback)
	{
		Instance.StartCoroutine(Timeout(milliseconds, callback));
	}

	private static IEnumerator Timeout(int milliseconds, Action callback)
	{
		yield return new WaitForSeconds(milliseconds / 1000f);
		if (callback != null)
		{
			callback();
		}
	}

	void Awake()
	{
		if (mInstance == null)
		{
			mInstance = this;
		}
	}

	void Update()
	{
		mFrames++;
		mSampleTime += Time.deltaTime;
		if (mSampleTime >= SampleSeconds)
		{
			currentFps = Mathf.Max(1, (int)(mFrames / mSampleTime + 0.5f));
			mFrames = 0;
			mSampleTime = 0f;
			if (showFPSInDebug)
			{
				HDebug.Log("FPS: " + currentFps);
			}
		}
	}
}

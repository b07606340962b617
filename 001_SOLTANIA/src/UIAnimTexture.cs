/*
 * A widget showing one frame at a time of a texture cut into nWidthFrame x nHeightFrame frames,
 * left to right and top to bottom, stepping frameRate frames a second and starting over at the end.
 */
using UnityEngine;

public class UIAnimTexture : UIWidget
{
	public int nWidthFrame = 1;
	public int nHeightFrame = 1;
	public float frameRate = 15f;

	private int mFrame;
	private float mTime;

	public int currFrame
	{
		get { return mFrame; }
		set
		{
			int count = Mathf.Max(1, nWidthFrame * nHeightFrame);
			mFrame = ((value % count) + count) % count;
			mTime = 0f;
			ShowFrame();
		}
	}

	protected virtual void Update()
	{
		if (frameRate <= 0f)
		{
			return;
		}
		mTime += Time.deltaTime;
		float step = 1f / frameRate;
		if (mTime >= step)
		{
			int frames = (int)(mTime / step);
			currFrame = mFrame + frames;
		}
	}

	private void ShowFrame()
	{
		if (material == null)
		{
			return;
		}
		int w = Mathf.Max(1, nWidthFrame);
		int h = Mathf.Max(1, nHeightFrame);
		material.mainTextureScale = new Vector2(1f / w, 1f / h);
		material.mainTextureOffset = new Vector2((float)(mFrame % w) / w, 1f - (float)(mFrame / w + 1) / h);
	}
}

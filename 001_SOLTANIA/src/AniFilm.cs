/*
 * Shows the object and restarts its frame animation, either without limit or for a set number of
 * loops.
 */
using UnityEngine;

public class AniFilm : UIAnimTexture
{
	public string FilmPath = "Effect/attack_bomb";
	
	public float alpha_from = 1.0f;
	public float alpha_to = 0.0f;

	protected int nFrameCount;

	private int maxFrame = int.MaxValue;
	private bool mAutoHide = true;
	private bool bPlaying = false;
	
	void Awake()
	{
	}
	
	void Start()
	{
	}

	public void FixedUpdate()
	{
	}

	void TweenColor()
	{
	}

	void OnEnd()
	{
	}

	public void Play(int nLoop = -1, bool autoHide = true)
	{
		base.gameObject.SetActive(true);
		bPlaying = true;
		mAutoHide = autoHide;

		// Below one loops endlessly; otherwise 2 loops over a 4x3 frame grid give a cap of 24
		// frames.
		if (nLoop < 1)
			maxFrame = int.MaxValue;
		else
			maxFrame = nLoop * nHeightFrame * nWidthFrame;

		nFrameCount = 0;
		currFrame = 0;
	}
}

/*
 * Loads the guild background, foreground and emblem textures into whichever UITexture slots are
 * assigned. Later it lets callers recolour the background and swap the foreground and emblem
 * textures.
 */
using UnityEngine;
using PrideRo;

public class Crest : MonoBehaviour
{
	public UITexture bgTex;
	public UITexture fgTex;
	public UITexture emblemTex;

	public Color fgColor;
	public Color bgColor;

	void Start ()
	{
		if (bgTex != null)
		{
			bgTex.SetTexture("Guild/bg", false, true);
		}
		if (fgTex != null)
		{
			fgTex.SetTexture("Guild/fg", false, true);
		}
		if (emblemTex != null)
		{
			emblemTex.SetTexture("Guild/emblem", false, true);
		}
	}
	public void SetColor(Color bg, Texture2D fgTexture, Color fg, Texture2D embTex)
	{
		bgTex.color = bg;
		fgTex.mainTexture = fgTexture;
		// Building the colour from r, g and b alone uses the three-argument Color constructor, so
		// alpha is always 1 whatever fg carried.
		fgTex.color = new Color(fg.r, fg.g, fg.b);
		emblemTex.mainTexture = embTex;
	}
	public Color ForegroundColor
	{
		get { return fgTex.color; }
		set { fgTex.color = value; }
	}
	void Update ()
	{
	
	}
}

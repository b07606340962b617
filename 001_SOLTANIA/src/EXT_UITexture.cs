/*
 * A UITexture that paints a texture, or one loaded from a Resources path, into its material,
 * resizing itself to the texture's size unless told not to, and that can unload what it shows.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EXT_UITexture : UITexture
{
	public void setTexturePath(string path, bool pixelPerfect = true)
	{
		setTexture(string.IsNullOrEmpty(path) ? null : Resources.Load(path, typeof(Texture)) as Texture, pixelPerfect);
	}

	public void setTexture(Texture tex, bool pixelPerfect = true)
	{
		if (material == null)
		{
			creatNewMaterial();
		}
		mainTexture = tex;
		if (tex != null && pixelPerfect)
		{
			MakePixelPerfect();
		}
	}

	/// <summary>
	/// Gives this widget its own material, so painting it leaves widgets that shared the old one
	/// unchanged.
	/// </summary>
	public void creatNewMaterial()
	{
		Texture tex = mainTexture;
		material = new Material(Shader.Find("Unlit/Transparent Colored"));
		mainTexture = tex;
	}

	public void releaseTexture()
	{
		if (mainTexture != null)
		{
			Resources.UnloadAsset(mainTexture);
			mainTexture = null;
		}
	}
}

/*
 * Static helpers that put a Texture2D onto an NGUI texture widget and later unload it; null
 * arguments make each method return without doing anything.
 */
using UnityEngine;

public class TextureHelper 
{
	public TextureHelper ()
	{
	}
	
	public static void SetTexture(UITexture ut, Texture2D tex)
	{
		if(null == ut || null == tex)
		{
			return;
		}
		// A widget with no material gets a new one built on the Unlit/Transparent Colored shader,
		// so the texture has a material to sit on.
		if(null == ut.material)
		{
			Shader shader = Shader.Find("Unlit/Transparent Colored");    
			ut.material = new Material(shader);
		}
		ut.material.mainTexture = tex;
	}
	
	public static void UnloadTexture(UITexture ut)
	{
		if(null == ut)
		{
			return ;
		}
		
		if(null != ut.material 
			&& null != ut.material.mainTexture)
		{
			// After the texture asset is unloaded, the reference is cleared so the material no
			// longer points at it.
			Resources.UnloadAsset(ut.material.mainTexture);
			ut.material.mainTexture = null;
		}
	}
	
	public static void UnloadAnimTexture(UIAnimTexture ut)
	{
		if(null == ut)
		{
			return ;
		}
		
		if(null != ut.material 
			&& null != ut.material.mainTexture)
		{
			Resources.UnloadAsset(ut.material.mainTexture);
			ut.material.mainTexture = null;
		}
	}
	
}

/*
 * An AssetPool pool of downloaded textures.
 */
using UnityEngine;

public class TextureProvider : AssetProvider<Texture>
{
	public TextureProvider(int capacity) : base(capacity)
	{
	}
}

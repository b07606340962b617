/*
 * A UISprite whose type getter always returns Tiled.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EXT_UITiledSprite : UISprite
{
	public override Type type { get { return Type.Tiled; } }
}

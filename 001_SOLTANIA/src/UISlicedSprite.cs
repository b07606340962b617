/*
 * A UISprite whose type getter always returns Sliced.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UISlicedSprite : UISprite
{
	public override Type type { get { return Type.Sliced; } }
}

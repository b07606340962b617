/*
 * An AssetPool pool of downloaded prefabs; the caller instantiates them.
 */
using UnityEngine;

public class ObjectProvider : AssetProvider<GameObject>
{
	public ObjectProvider(int capacity) : base(capacity)
	{
	}
}

/*
 * Places its object at a screen anchor plus adp_offset whenever it is enabled or ReAdjust is
 * called. With isOffsetRelative the offset is given for the 1136x768 design screen and scales
 * with the actual UIRoot size.
 */
using UnityEngine;

public class ScreenAdapter : MonoBehaviour
{
	public const float DesignWidth = 1136f;
	public const float DesignHeight = 768f;

	public Adapter_Layout layout = Adapter_Layout.Center;
	public Vector2 adp_offset;
	public bool isOffsetRelative = true;

	void OnEnable()
	{
		ReAdjust();
	}

	public void ReAdjust()
	{
		Vector2 offset = adp_offset;
		if (isOffsetRelative)
		{
			offset.x *= UIRoot.screenWidth / DesignWidth;
			offset.y *= UIRoot.screenHeight / DesignHeight;
		}
		Vector3 pos = transform.localPosition;
		// Center is the origin of the UI root.
		pos.x = offset.x;
		pos.y = offset.y;
		transform.localPosition = pos;
	}

	public void ReAjust()
	{
		ReAdjust();
	}
}

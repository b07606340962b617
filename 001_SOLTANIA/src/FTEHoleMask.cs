/*
 * A tutorial mask darkening the screen around one rectangle: only the hole takes the player's
 * click, which goes to clickHandler. close removes the mask.
 */
using UnityEngine;

public class FTEHoleMask : MonoBehaviour
{
	public UIEventListener.VoidDelegate clickHandler;

	public BoxCollider hole;
	public Transform maskTop;
	public Transform maskBottom;
	public Transform maskLeft;
	public Transform maskRight;

	/// <summary>
	/// How far the dark pieces reach past the hole, enough to cover any screen.
	/// </summary>
	public float reach = 2000f;

	public void Initial()
	{
		gameObject.SetActive(true);
		UIEventListener.Get(hole.gameObject).onClick = OnHoleClick;
	}

	/// <summary>
	/// rect: x and y the hole's centre, z and w its width and height, in the mask's space. The four
	/// dark pieces are unit quads scaled to surround it.
	/// </summary>
	public void DigASquareHole(Vector4 rect)
	{
		float halfW = rect.z * 0.5f;
		float halfH = rect.w * 0.5f;
		hole.transform.localPosition = new Vector3(rect.x, rect.y, 0f);
		hole.size = new Vector3(rect.z, rect.w, 1f);

		maskTop.localPosition = new Vector3(rect.x, rect.y + halfH + reach * 0.5f, 0f);
		maskTop.localScale = new Vector3(rect.z + reach * 2f, reach, 1f);
		maskBottom.localPosition = new Vector3(rect.x, rect.y - halfH - reach * 0.5f, 0f);
		maskBottom.localScale = new Vector3(rect.z + reach * 2f, reach, 1f);
		maskLeft.localPosition = new Vector3(rect.x - halfW - reach * 0.5f, rect.y, 0f);
		maskLeft.localScale = new Vector3(reach, rect.w, 1f);
		maskRight.localPosition = new Vector3(rect.x + halfW + reach * 0.5f, rect.y, 0f);
		maskRight.localScale = new Vector3(reach, rect.w, 1f);
	}

	public void close()
	{
		Destroy(gameObject);
	}

	private void OnHoleClick(GameObject go)
	{
		if (clickHandler != null)
		{
			clickHandler(go);
		}
	}
}

// Stand-in for 2D Toolkit (tk2d, outside sprite library, not rebuilt): a sprite keeps its tint colour; nothing is drawn.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	private Color m_color = Color.white;

	public Color color
	{
		get { return m_color; }
		set { m_color = value; }
	}
}

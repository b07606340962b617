using UnityEngine;
using PrideRo;

public class CrestColorButton : MonoBehaviour
{
	public UITexture colorTint;

	void Start ()
	{
		Shader transparentColour = Shader.Find("Unlit/Transparent Colored");
		colorTint.material = new Material(transparentColour);	
	}
	void Update ()
	{
	
	}
	public void SetContent(int colorid)
	{
		colorTint.color = CrestItemCommonBase.GetColorByID(colorid);
	}
}

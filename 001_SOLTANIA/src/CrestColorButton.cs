/*
 * Gives the tint texture its own material, built from the "Unlit/Transparent Colored" shader on
 * Start and destroyed in OnDestroy, and sets its colour from a colour id.
 */
using UnityEngine;
using PrideRo;

public class CrestColorButton : MonoBehaviour
{
	public UITexture colorTint;
	Material tintMaterial;

	void Start ()
	{
		Shader transparentColour = Shader.Find("Unlit/Transparent Colored");
		tintMaterial = new Material(transparentColour);
		colorTint.material = tintMaterial;
	}
	void Update ()
	{
	
	}
	void OnDestroy ()
	{
		if (tintMaterial != null)
			Destroy(tintMaterial);
	}
	public void SetContent(int colorid)
	{
		colorTint.color = CrestItemCommonBase.GetColorByID(colorid);
	}
}

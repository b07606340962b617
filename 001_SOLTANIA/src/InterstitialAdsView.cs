/*
 * Shows an advert image and reports user actions as strings to actionHandler: "goto" when the
 * image is clicked, "onclose" for the close object, "resdownloadcomplete" once the image load
 * finishes. SetContent clears the material and starts the load, while Update reloads the same
 * picture by name whenever a material exists but has lost its main texture.
 */
using UnityEngine;

public class InterstitialAdsView : MonoBehaviour
{
	public System.Action<string> actionHandler = null;
	public GameObject closeObj;
	public OTA_UITexture adTexture;
	public string AdPicName;

	void Start()
	{
		adTexture.GetComponent<UIEventListener>().onClick = onClick;
		closeObj.GetComponent<UIEventListener>().onClick = onClose;
	}

	public void SetContent(InterstitialAdsVO vo, System.Action callback)
	{
		// With no material, Update skips its reload check until a material is set again.
		adTexture.texture.material = null;
		AdPicName = vo.adPic;
		adTexture.SetInterstitialAdsRes(vo.adPic, (tex) => {
			onAdsLoadComplete(tex);
			if (callback != null) {
				callback();
			}
		}, AssetPoolId.DEFAULT);
	}

	public void Update()
	{
		// Checked every frame; reloads using the name stored in SetContent.
		if (adTexture.texture.material != null && adTexture.texture.material.mainTexture == null) {
			adTexture.SetMiscRes(AdPicName, true, AssetPoolId.DEFAULT);
		}
	}

	protected void onClick(GameObject obj)
	{
		if (actionHandler != null) {
			actionHandler("goto");
		}
	}

	protected void onClose(GameObject obj)
	{
		if (actionHandler != null) {
			actionHandler("onclose");
		}
	}

	void onAdsLoadComplete(Texture texture)
	{
		if (actionHandler != null) {
			actionHandler("resdownloadcomplete");
		}
	}
}

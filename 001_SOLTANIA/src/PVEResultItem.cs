/*
 * Displays one row of a PVE result: title, count and description. The icon is drawn from a named
 * OTA texture, or from an atlas sprite when no texture name is given.
 */
using UnityEngine;

public class PVEResultItem : MonoBehaviour
{
	public class PVEResultItemDataStruct
	{
		public string Title;

		public string SpriteName;

		public int Count;

		public string Description;

		/// <summary>
		/// Empty by default, so the sprite icon is used unless a texture name is set.
		/// </summary>
		public string OTATextureName = string.Empty;
	}

	public UILabel TitleLabel;

	public UISprite Icon;

	public OTA_UITexture OTAIcon;

	public UILabel CountLabel;

	public UILabel DescLabel;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void SetContent(PVEResultItemDataStruct vo)
	{
		TitleLabel.text = vo.Title;
		if (!string.IsNullOrEmpty(vo.OTATextureName))
		{
			OTA_UITexture.SetItemOTATexture(vo.OTATextureName, ref OTAIcon);
			OTAIcon.gameObject.SetActive(value: true);
			Icon.gameObject.SetActive(value: false);
		}
		else
		{
			OTAIcon.gameObject.SetActive(value: false);
			Icon.gameObject.SetActive(value: true);
			Icon.spriteName = vo.SpriteName;
		}
		CountLabel.text = vo.Count.ToString();
		DescLabel.text = vo.Description;
	}

	public void OnBecomeForeground()
	{
		// On return to the foreground, the OTA texture is reloaded only if it is the icon in use.
		if (OTAIcon.gameObject.activeInHierarchy)
		{
			OTAIcon.Reload();
		}
	}
}

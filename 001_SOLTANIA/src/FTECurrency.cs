/*
 * The tutorial's introduction of the game's currencies: one row per string key of the step's
 * hintcurrency list (rows beyond the list are hidden). OK closes it and lets the tutorial go on.
 */
using UnityEngine;

public class FTECurrency : MonoBehaviour
{
	public UIEventListener.VoidDelegate clickHandler;

	public UILabel titleLabel;
	public UILabel[] rows;
	public GameObject okButton;

	void Awake()
	{
		UIEventListener.Get(okButton).onClick = OnOk;
	}

	public void ShowCurrencyIntro(string[] currencies)
	{
		for (int i = 0; i < rows.Length; i++)
		{
			bool shown = currencies != null && i < currencies.Length;
			rows[i].gameObject.SetActive(shown);
			if (shown)
			{
				rows[i].text = DataStr.getString(currencies[i]);
			}
		}
	}

	private void OnOk(GameObject go)
	{
		Destroy(gameObject);
		if (clickHandler != null)
		{
			clickHandler(go);
		}
	}
}

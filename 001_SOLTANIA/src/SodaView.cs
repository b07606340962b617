/*
 * Each frame, shows or hides go_icon to match SODAImpl.Instance.bombVisual.
 */
using UnityEngine;

public class SodaView : MonoBehaviour {
    public GameObject go_icon;

	private void OnSodaIconClick() {

    }

	void Update () {
        go_icon.SetActive(SODAImpl.Instance.bombVisual);
	}
}

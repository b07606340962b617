/*
 * Enables or disables the object's collider, showing the mask only while disabled.
 */
using UnityEngine;

public class ButtonMask : MonoBehaviour {
    public GameObject go_mask;

    public ButtonMask() {
    }

    public void EnableButton(bool bEnabled) {
        // With no mask assigned, nothing changes, not even the collider.
        if (go_mask != null) {
            base.collider.enabled = bEnabled;
            go_mask.SetActive(!bEnabled);
        }
    }
}

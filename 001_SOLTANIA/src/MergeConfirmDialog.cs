/*
 * Reusable confirmation popup. ShowConfirmDialog sets the continue handler, the clan avatar and
 * the localized text, then shows the dialog and registers the cancel button with
 * EscapeResponseManager; disabling the dialog unregisters that button.
 */
using UnityEngine;

public class MergeConfirmDialog : MonoBehaviour
{
    public UIEventListener ContinueButton;
    public UIEventListener CancelButton;
    public EXT_UITexture ClanAvatar;
    public UILabel ConfirmContent;

    // Use this for initialization
    void OnEnable()
    {
        CancelButton.onClick = OnCancel;
    }

    void OnDisable()
    {
        EscapeResponseManager.UnRegisterResponse(CancelButton.gameObject);
    }

    void OnCancel(GameObject obj)
    {
        gameObject.SetActive(false);
    }

    public void ShowConfirmDialog(UIEventListener.VoidDelegate confirmHandler, string key, params object[] param)
    {
        // Each call replaces the previous continue handler.
        ContinueButton.onClick = confirmHandler;
        ClanAvatar.setTexturePath("FTE/head_"+ PlayerInfoProxy.GetPlayerInfo().clan);

        string tmpStr = DataStr.getString(key, param);

        ConfirmContent.text = tmpStr;

        gameObject.SetActive(true);
        // Registered only after activation; OnDisable removes the registration whenever the dialog
        // is hidden.
        EscapeResponseManager.RegisterResponse(CancelButton.gameObject, "OnClick");
    }
}

/*
 * Shows a tip popup for a fixed item. On enable it fills the name, description and icon from the
 * item id, wires both the close and use buttons to hide the popup, and shows the screen mask;
 * OnDisable hides the mask again.
 */
using UnityEngine;

public class ItemTipContainer : MonoBehaviour
{
    public EXT_UITexture icon;
    public UILabel name;
    public UILabel desc;
    public UILabel num;
    public GameObject UseButton;
    public GameObject closeObj;

    void OnEnable()
    {
        UseButton.SetActive(true);

        ItemVO vo = new ItemVO();
        vo.itemId = 24;
        name.text = DataStr.getString("item.name." + vo.itemId);
        desc.text = DataStr.getString("item.desc." + vo.itemId);

        icon.setTexturePath(TextureManager.Instance.GetItemPath(vo.itemId.ToString()));

        UIEventListener.Get(closeObj).onClick = OnClose;
        UIEventListener.Get(UseButton).onClick = OnClose;

        MainContainer.ShowScreenMask(true, false, false, null, null, 0.6f);
    }

    void OnDisable()
    {
        MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
    }

    private void OnClose(GameObject go)
    {
        gameObject.SetActive(false);
    }
}

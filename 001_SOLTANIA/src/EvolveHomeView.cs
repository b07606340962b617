/*
 * Home panel holding three entry items and three background textures. Start assigns each item its
 * action string, DoEnable and DoDisable load and release the artwork as the mediator switches the
 * module in and out, and setData forwards the handler to the items.
 */
using UnityEngine;
using ValnoVia.Core;

[AddComponentMenu("CardGame/Evolve/EvolveHomeView")]
public class EvolveHomeView : UIPanel
{
    public IActionHandler actionHandler;

    public EvolveEnterItem item_enhance;
    public EvolveEnterItem item_evolve;
    public EvolveEnterItem item_sell;

    public UITexture bg1;
    public UITexture bg2;
    public UITexture bg3;

    void Start()
    {
        item_enhance.buttonAction = "action_enter_enhance";
        item_evolve.buttonAction = "action_enter_evolve";
        item_sell.buttonAction = "action_enter_sell";

    }

    public void DoEnable()
    {
        // Each texture is looked up by a fixed key, and its pivot is then set to top-left.
        TextureHelper.SetTexture(bg1, TextureManager.Instance.GetUpgradeAd("enhance"));
        TextureHelper.SetTexture(bg2, TextureManager.Instance.GetUpgradeAd("evolve"));
        TextureHelper.SetTexture(bg3, TextureManager.Instance.GetUpgradeAd("sell"));
        bg1.pivot = UIWidget.Pivot.TopLeft;
        bg2.pivot = UIWidget.Pivot.TopLeft;
        bg3.pivot = UIWidget.Pivot.TopLeft;
    }

    public void DoDisable()
    {
        TextureHelper.UnloadTexture(bg1);
        TextureHelper.UnloadTexture(bg2);
        TextureHelper.UnloadTexture(bg3);
    }

    public void setData(PlayerInfo info)
    {
        item_enhance.actionHandler = actionHandler;
        item_evolve.actionHandler = actionHandler;
        item_sell.actionHandler = actionHandler;
    }
}

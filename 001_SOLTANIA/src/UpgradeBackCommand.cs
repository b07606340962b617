/*
 * Handles the return from an upgrade by sending popModuleStackIgnore with showNext set, so the
 * module stack is popped while skipping six listed modules: card selling, enhancing, foil,
 * evolving, collection and gallery.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// 升级属性返回
/// </summary>
public class UpgradeBackCommand : SimpleCommand
{
    public UpgradeBackCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        ModulePopVO mp = new ModulePopVO();
        mp.showNext = true;
        mp.ignores.Add("module_evolve_sell_card");
        mp.ignores.Add("module_card_enhance");
        mp.ignores.Add("module_evolve_foil");
        mp.ignores.Add("module_evolve_evolve");
        mp.ignores.Add("module_collection");
        mp.ignores.Add("module_gallery");
        SendNotification("popModuleStackIgnore", mp);
    }
}

/*
 * Reuses the evolve result flow under a foil module name, which makes the base class show foil
 * results.
 */
using UnityEngine;

public class FoilResultMediator : EvolveResultMediator {

    public new const string NAME = "foil_result_mediator";

    public FoilResultMediator(EvolveResultView view):base(NAME, view)
    {

    }

    override public string GetModuleName()
    {
        return "module_foil_result";
    }
}

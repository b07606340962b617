/*
 * Toggles every SortSelector found under the main container; Unity's GetComponentsInChildren
 * without includeInactive skips inactive objects.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class SortCardsCommand : SimpleCommand 
{

    public override void Execute(INotification notification)
    {
        SortSelector[] selectors = MainContainer._instance.GetComponentsInChildren<SortSelector>();

        foreach (SortSelector sel in selectors) {
            sel.Toggle();
        }
    }
}

/*
 * Runs controller, view and model initialisation as one macro command; PureMVC executes the
 * sub-commands in the order added, each with the same notification.
 */
using PureMVC.Patterns;
using PureMVC.Interfaces;
using UnityEngine;

public class StartupCommand : MacroCommand
{
    public StartupCommand()
    {
    }

    protected override void InitializeMacroCommand()
    {
        base.InitializeMacroCommand();

        AddSubCommand(typeof(InitControllerCommand));
        AddSubCommand(typeof(InitViewCommand));
        AddSubCommand(typeof(InitModelCommand));
    }
}

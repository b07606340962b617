/*
 * Handles its notification with an empty Execute, so running it has no effect.
 */
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class LoadInfoOkCommand : SimpleCommand
{
    public LoadInfoOkCommand()
    {
    }

    public override void Execute(INotification notification)
    {
    }
}

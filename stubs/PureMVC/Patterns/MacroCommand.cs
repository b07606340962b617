// Stand-in for PureMVC (outside framework, not rebuilt): a command running its sub-command types in order, a new instance of each.
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
	public class MacroCommand : Notifier, ICommand
	{
		private readonly List<Type> m_subCommands = new List<Type>();

		public MacroCommand()
		{
			InitializeMacroCommand();
		}

		protected virtual void InitializeMacroCommand()
		{
		}

		protected void AddSubCommand(Type commandType)
		{
			m_subCommands.Add(commandType);
		}

		public void Execute(INotification notification)
		{
			foreach (Type commandType in m_subCommands)
				((ICommand)Activator.CreateInstance(commandType)).Execute(notification);
		}
	}
}

using System;
using System.Collections.Generic;

namespace Belsavel.QuestActions
{
	/// <summary>
	/// Which action wins when two register the same command: the higher one.
	/// </summary>
	public enum QuestActionPriority
	{
		Core,
		GameSpecific
	}

	/// <summary>
	/// What a quest task's "GO" button does: a command word followed by its arguments.
	/// </summary>
	public interface IQuestAction
	{
		bool Perform(string[] commandComponents);
		string GetCommand();
		QuestActionPriority GetPriority();
	}

	/// <summary>
	/// Runs a task's action text ("command arg ...") through the action registered for its
	/// command.
	/// </summary>
	public class QuestActionManager
	{
		private static readonly QuestActionManager _instance = new QuestActionManager();

		private readonly Dictionary<string, IQuestAction> _actions = new Dictionary<string, IQuestAction>();

		public static QuestActionManager Instance
		{
			get { return _instance; }
		}

		/// <summary>
		/// An action of lower priority than the one registered for its command is not taken.
		/// </summary>
		public void RegisterAction(IQuestAction action)
		{
			IQuestAction registered;
			if (!_actions.TryGetValue(action.GetCommand(), out registered) || registered.GetPriority() <= action.GetPriority())
			{
				_actions[action.GetCommand()] = action;
			}
		}

		public bool IsValidAction(string action)
		{
			return FindAction(Split(action)) != null;
		}

		/// <summary>
		/// False when no action is registered for the command or the action refuses.
		/// </summary>
		public bool PerformAction(string action)
		{
			string[] components = Split(action);
			IQuestAction questAction = FindAction(components);
			return questAction != null && questAction.Perform(components);
		}

		private static string[] Split(string action)
		{
			return (action ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		}

		private IQuestAction FindAction(string[] components)
		{
			IQuestAction questAction;
			return components.Length > 0 && _actions.TryGetValue(components[0], out questAction) ? questAction : null;
		}
	}
}

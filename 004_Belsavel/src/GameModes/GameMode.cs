using System;
using System.Collections.Generic;
using System.Linq;

namespace Belsavel.GameModes
{
	/// <summary>
	/// A way the user plays the board: the plain play mode or one of the edit modes. Entering and
	/// leaving a mode is announced with its type.
	/// </summary>
	public abstract class GameMode
	{
		public static event Action<Type> DidEnterGameModeEvent = delegate { };
		public static event Action<Type> DidLeaveGameModeEvent = delegate { };

		private static readonly Dictionary<Type, List<IGameModeListener>> _listeners = new Dictionary<Type, List<IGameModeListener>>();

		/// <summary>
		/// Whether the mode on is of the type.
		/// </summary>
		public static bool IsActive(Type gameModeType)
		{
			return GameModeManager.IsInstantiated() && gameModeType.IsInstanceOfType(GameModeManager.Instance.CurrentGameMode);
		}

		/// <summary>
		/// Adds a listener told each time the mode is entered and left, until removed.
		/// </summary>
		protected static void AddListener(Type gameModeType, IGameModeListener listener)
		{
			List<IGameModeListener> listeners;
			if (!_listeners.TryGetValue(gameModeType, out listeners))
			{
				_listeners[gameModeType] = listeners = new List<IGameModeListener>();
			}
			if (!listeners.Contains(listener))
			{
				listeners.Add(listener);
			}
		}

		protected static void RemoveListener(Type gameModeType, IGameModeListener listener)
		{
			List<IGameModeListener> listeners;
			if (_listeners.TryGetValue(gameModeType, out listeners))
			{
				listeners.Remove(listener);
			}
		}

		internal static IEnumerable<IGameModeListener> ListenersOf(Type gameModeType)
		{
			List<IGameModeListener> listeners;
			return _listeners.TryGetValue(gameModeType, out listeners) ? listeners.ToArray() : new IGameModeListener[0];
		}

		/// <summary>
		/// Put before the names of the messages taps send in this mode: the mode's name.
		/// </summary>
		public virtual string MessagePrefix
		{
			get { return GetType().Name; }
		}

		internal void Enter()
		{
			DidEnterGameModeEvent(GetType());
			HandleDidEnter();
		}

		internal void Leave()
		{
			DidLeaveGameModeEvent(GetType());
		}

		protected virtual void HandleDidEnter()
		{
		}
	}

	/// <summary>
	/// Something that acts while a mode is on: told before and after the mode is entered, entered
	/// again while on, and left.
	/// </summary>
	public interface IGameModeListener
	{
		void WillEnterGameMode();
		void DidEnterGameMode();
		void WillReenterGameMode();
		void DidReenterGameMode();
		void WillLeaveGameMode();
		void DidLeaveGameMode();
	}

	/// <summary>
	/// A listener of mode T.
	/// </summary>
	public interface IGameModeListener<T> : IGameModeListener where T : GameMode
	{
	}

	/// <summary>
	/// Plain play: taps send their messages unprefixed.
	/// </summary>
	public class PlayMode : GameMode
	{
		public override string MessagePrefix
		{
			get { return ""; }
		}
	}

	/// <summary>
	/// Plain play on the user's own board.
	/// </summary>
	public class LocalBoardMode : PlayMode
	{
		public static event Action OnLocalBoardModeDidEnter = delegate { };

		protected override void HandleDidEnter()
		{
			OnLocalBoardModeDidEnter();
		}
	}

	/// <summary>
	/// Designing the board with the market open.
	/// </summary>
	public class BoardDesignMode : GameMode
	{
	}

	/// <summary>
	/// Moving an item over the board; its listeners are added for as long as they follow it.
	/// </summary>
	public class EditableItemEditMode : GameMode
	{
		public static void AddListener(IGameModeListener<EditableItemEditMode> listener)
		{
			AddListener(typeof(EditableItemEditMode), listener);
		}

		public static void RemoveListener(IGameModeListener<EditableItemEditMode> listener)
		{
			RemoveListener(typeof(EditableItemEditMode), listener);
		}
	}

	/// <summary>
	/// Laying ground tiles: a tapped tile turns into tileId.
	/// </summary>
	public class GroundEditMode : GameMode
	{
		public static int tileId;
	}

	/// <summary>
	/// Putting up wall tiles: a tapped wall turns into tileId.
	/// </summary>
	public class WallEditMode : GameMode
	{
		public static int tileId;
	}

	/// <summary>
	/// Laying roads; the board shows which buildings reach a road.
	/// </summary>
	public class RoadEditMode : GameMode
	{
	}

	/// <summary>
	/// Choosing the buildings a container groups; the board shows those that cannot join.
	/// </summary>
	public abstract class ContainerEditMode : GameMode
	{
		public enum ContainerMode
		{
			House,
			Business,
			Combined,
		}

		public static event Action<ContainerMode> ContainerModeChanged = delegate { };

		protected abstract ContainerMode Mode { get; }

		protected override void HandleDidEnter()
		{
			ContainerModeChanged(Mode);
		}
	}

	public class HouseContainerEditMode : ContainerEditMode
	{
		protected override ContainerMode Mode
		{
			get { return ContainerMode.House; }
		}
	}

	public class BusinessContainerEditMode : ContainerEditMode
	{
		protected override ContainerMode Mode
		{
			get { return ContainerMode.Business; }
		}
	}

	public class CombinedContainerEditMode : ContainerEditMode
	{
		protected override ContainerMode Mode
		{
			get { return ContainerMode.Combined; }
		}
	}

	/// <summary>
	/// Keeps one game mode on at a time, starting with play. A mode's listeners are those passed
	/// to EnableGameMode and those the mode holds.
	/// </summary>
	public class GameModeManager : Singleton<GameModeManager>
	{
		private GameMode _currentGameMode = new PlayMode();
		private IGameModeListener[] _currentListeners = new IGameModeListener[0];
		private Action _enableCurrentGameMode = delegate { };
		private Action _enablePreviousGameMode = delegate { };

		public GameMode CurrentGameMode
		{
			get { return _currentGameMode; }
		}

		public string CurrentGameModePrefix
		{
			get { return _currentGameMode.MessagePrefix; }
		}

		public void EnableGameMode<T>() where T : GameMode, new()
		{
			EnableGameMode<T>(new IGameModeListener<T>[0]);
		}

		/// <summary>
		/// Leaves the current mode and enters a new mode T, telling the listeners of each; when T is
		/// on already, its listeners are told it is entered again. The mode left becomes the
		/// previous one.
		/// </summary>
		public void EnableGameMode<T>(IGameModeListener<T>[] listeners) where T : GameMode, new()
		{
			IGameModeListener[] entering = listeners.Cast<IGameModeListener>().Concat(GameMode.ListenersOf(typeof(T))).Distinct().ToArray();
			if (_currentGameMode is T)
			{
				Array.ForEach(entering, listener => listener.WillReenterGameMode());
				_currentListeners = listeners;
				Array.ForEach(entering, listener => listener.DidReenterGameMode());
				return;
			}
			IGameModeListener[] leaving = _currentListeners.Concat(GameMode.ListenersOf(_currentGameMode.GetType())).Distinct().ToArray();
			Array.ForEach(leaving, listener => listener.WillLeaveGameMode());
			_currentGameMode.Leave();
			Array.ForEach(leaving, listener => listener.DidLeaveGameMode());
			_enablePreviousGameMode = _enableCurrentGameMode;
			_enableCurrentGameMode = () => EnableGameMode<T>(listeners);
			Array.ForEach(entering, listener => listener.WillEnterGameMode());
			_currentGameMode = new T();
			_currentListeners = listeners;
			_currentGameMode.Enter();
			Array.ForEach(entering, listener => listener.DidEnterGameMode());
		}

		/// <summary>
		/// Makes T the mode to go back to once the current one is done.
		/// </summary>
		public void SetPreviousGameMode<T>() where T : GameMode, new()
		{
			_enablePreviousGameMode = () => EnableGameMode<T>();
		}

		/// <summary>
		/// Goes back to the mode on before the current one (or the one set as previous).
		/// </summary>
		public void EnablePreviousGameMode()
		{
			_enablePreviousGameMode();
		}

		public void EnableInitialGameMode()
		{
			EnableGameMode<LocalBoardMode>();
		}
	}
}

using System;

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
	/// Something that acts while mode T is on, told when it starts and ends.
	/// </summary>
	public interface IGameModeListener<T> where T : GameMode
	{
		void GameModeEntered(T gameMode);
		void GameModeLeft(T gameMode);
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
	/// Keeps one game mode on at a time, starting with play.
	/// </summary>
	public class GameModeManager : Singleton<GameModeManager>
	{
		private GameMode _currentGameMode = new PlayMode();
		private Action _leaveCurrentGameMode = delegate { };

		public GameMode CurrentGameMode
		{
			get { return _currentGameMode; }
		}

		public string CurrentGameModePrefix
		{
			get { return _currentGameMode.MessagePrefix; }
		}

		/// <summary>
		/// Leaves the current mode and enters a new mode T, telling the listeners of each.
		/// </summary>
		public void EnableGameMode<T>(IGameModeListener<T>[] listeners) where T : GameMode, new()
		{
			_leaveCurrentGameMode();
			_currentGameMode.Leave();
			var gameMode = new T();
			_currentGameMode = gameMode;
			_leaveCurrentGameMode = () =>
			{
				foreach (IGameModeListener<T> listener in listeners)
				{
					listener.GameModeLeft(gameMode);
				}
			};
			gameMode.Enter();
			foreach (IGameModeListener<T> listener in listeners)
			{
				listener.GameModeEntered(gameMode);
			}
		}

		public void EnableInitialGameMode()
		{
			EnableGameMode<PlayMode>(new IGameModeListener<PlayMode>[0]);
		}
	}
}

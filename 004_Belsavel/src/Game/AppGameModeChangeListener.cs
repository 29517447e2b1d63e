using System;
using Belsavel.GameModes;

namespace Belsavel.Game
{
	/// <summary>
	/// Tells the game's modes apart for those that follow mode changes.
	/// </summary>
	public static class AppGameModeChangeListener
	{
		/// <summary>
		/// True for every mode but plain play: the modes that edit the board.
		/// </summary>
		public static bool IsEditMode(Type gameMode)
		{
			return typeof(GameMode).IsAssignableFrom(gameMode) && !typeof(PlayMode).IsAssignableFrom(gameMode);
		}
	}
}

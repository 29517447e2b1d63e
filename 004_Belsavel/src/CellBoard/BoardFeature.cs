using System.Collections.Generic;
using Belsavel.Core.GameContext;
using UnityEngine;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// A part of the board view (cells, ground, walls...) that lays itself out from the user's
	/// board: when it wakes, if the board is loaded, and each time the server sends the board.
	/// </summary>
	public abstract class BoardFeature : MonoBehaviour
	{
		private void Awake()
		{
			GameContextController.OnGameContextUpdated += HandleGameContextUpdated;
			HandleAwake();
			if (SharedBoard.IsAvailable())
			{
				ReloadData();
			}
		}

		private void Start()
		{
			HandleStart();
		}

		private void OnDestroy()
		{
			GameContextController.OnGameContextUpdated -= HandleGameContextUpdated;
			HandleOnDestroy();
		}

		protected virtual void HandleAwake()
		{
		}

		protected virtual void HandleStart()
		{
		}

		protected virtual void HandleOnDestroy()
		{
		}

		/// <summary>
		/// Rebuilds the feature's view from the board model.
		/// </summary>
		protected abstract void ReloadData();

		private void HandleGameContextUpdated(Dictionary<string, object> updatedModels)
		{
			SharedBoard board = SharedBoard.Instance;
			if (board != null && updatedModels.ContainsKey(board.PropertyName))
			{
				ReloadData();
			}
		}
	}
}

using UnityEngine;

namespace Belsavel.CellBoard.NPCs
{
	/// <summary>
	/// Something a spawn manager puts on the board while the camera sees it and takes away once it
	/// is out of view.
	/// </summary>
	public interface ISpawnable
	{
		Vector3 Position { get; }

		/// <summary>
		/// The box that must leave the camera's view before the object is despawned.
		/// </summary>
		Bounds VisibilityBounds { get; }

		/// <summary>
		/// True while the object has not set itself up yet; its position and bounds are not final.
		/// </summary>
		bool ShouldReset();

		bool CanDespawn();

		/// <summary>
		/// Stops the object; it may be spawned again later.
		/// </summary>
		void Despawn();

		void Destroy();
	}
}

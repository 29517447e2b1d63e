using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// A car as its actions, its agent and the intersections see it.
	/// </summary>
	public interface IVehicle
	{
		Vector3 Position { get; set; }

		/// <summary>
		/// The turn about the vertical axis in degrees.
		/// </summary>
		float Rotation { get; set; }

		Vector3 Right { get; }

		float CurrentSpeed { get; }

		/// <summary>
		/// The grid point the car is about to enter.
		/// </summary>
		IntVector2 GridPoint { get; }

		Vector3 GetForwardPosition(float scale);

		void RotateAround(Vector3 point, float angle);

		/// <summary>
		/// True when the car's lane at the position lies on a road.
		/// </summary>
		bool OnRoad(Vector3 position);

		bool CompletedActions();

		void QueueAction(VehicleAction action);
	}
}

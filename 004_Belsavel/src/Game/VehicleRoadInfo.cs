/*
 * Takes a snapshot of what the road around a vehicle allows. It records whether there is road half
 * a unit ahead, whether the car sits at a turning point, and whether there is road right or left
 * of that forward point. Turns are allowed only at a turning point. An intersection means the car
 * can stay on road and can turn at least one way.
 */
using UnityEngine;

namespace Belsavel.Game {
	public class VehicleRoadInfo
	{
		private const float kRangeToRemainOnRoad = 0.5f;
		private bool _canRemainOnRoad;
		private bool _atTurningPoint;
		private bool _canTurnRight;
		private bool _canTurnLeft;

		public VehicleRoadInfo(bool canRemainOnRoad, bool atTurningPoint, bool canTurnRight, bool canTurnLeft)
		{
			_canRemainOnRoad = canRemainOnRoad;
			_atTurningPoint = atTurningPoint;
			_canTurnRight = canTurnRight;
			_canTurnLeft = canTurnLeft;
		}
		
		public bool IsAtIntersection()
		{
			return _canRemainOnRoad && (_canTurnRight || _canTurnLeft);
		}
		
		public bool CanRemainOnRoad()
		{
			return _canRemainOnRoad;
		}
		
		public bool AtTurningPoint()
		{
			return _atTurningPoint;
		}
		
		public bool CanTurnRight()
		{
			return _canTurnRight;
		}
		
		public bool CanTurnLeft()
		{
			return _canTurnLeft;
		}

		public static VehicleRoadInfo from(IVehicle vehicle)
		{
			bool canRemainOnRoad = ComputeCanRemainOnRoad(vehicle);
			bool atTurningPoint = ComputeAtTurningPoint(vehicle);
			bool canTurnRight = ComputeCanTurnRight(vehicle, atTurningPoint);
			bool canTurnLeft = ComputeCanTurnLeft(vehicle, atTurningPoint);

			return new VehicleRoadInfo(canRemainOnRoad, atTurningPoint, canTurnRight, canTurnLeft);
		}

		private static bool ComputeCanRemainOnRoad(IVehicle vehicle)
		{
			Vector3 nextPosition = vehicle.GetForwardPosition(kRangeToRemainOnRoad);
			return vehicle.OnRoad(nextPosition);
		}
		
		private static bool ComputeAtTurningPoint(IVehicle vehicle)
		{
			Vector3 position = vehicle.Position;
			// (int) truncates toward zero, so negative coordinates give negative fractions. For
			// example, x = -2.3 gives -0.3.
			var localPos = new Vector3(position.x - (int)position.x, position.y - (int)position.y, position.z - (int)position.z);
			int angle = (int)vehicle.Rotation;
			// Turns the fractional offset by the yaw truncated to whole degrees. The car is at a
			// turning point when the forward component's fractional magnitude lies within 0.01 of
			// 0.5. For example, yaw 0 at z = 3.5 gives 0.5 and passes.
			Vector3 rotatedPosition = Quaternion.AngleAxis(-angle, Vector3.up) * localPos;
			float z = Mathf.Abs(rotatedPosition.z) - (int)Mathf.Abs(rotatedPosition.z);
            if (Mathf.Abs(z - 0.5f) >= 0.01f) {
				return false;
			}

			return true;
		}
		
		private static bool ComputeCanTurnRight(IVehicle vehicle, bool atTurningPoint)
		{
			Vector3 position = vehicle.GetForwardPosition(kRangeToRemainOnRoad);
			// Checks for road one full unit to the right of the point half a unit ahead.
			return atTurningPoint && vehicle.OnRoad(position + vehicle.Right);
		}
		
		private static bool ComputeCanTurnLeft(IVehicle vehicle, bool atTurningPoint)
		{
			Vector3 position = vehicle.GetForwardPosition(kRangeToRemainOnRoad);
			return atTurningPoint && vehicle.OnRoad(position - vehicle.Right);

		}
	}
}

/*
 * Chooses the next action at random from those the road allows, and only when the vehicle has no
 * actions left. Waiting at an intersection without right of way rules out every other option.
 * Otherwise a right turn, a left turn and a forward move each qualify on their own checks. With
 * none of them available, the car moves forward on a shorter road check or makes a U-turn.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.Game {
	/// <summary>
	/// Decides what actions a Vehicle should take, and queues them up.
	/// </summary>
	public class VehicleAgent
	{
		private IVehicle _vehicle;
		private const float kRangeCanMoveForward = 1.1f;
		private const float kRangeMustMoveForward = 0.9f;
		
		public VehicleAgent(IVehicle vehicle)
		{
			_vehicle = vehicle;
		}
		
		public void Update(VehicleRoadInfo roadInfo, bool hasRightOfWay)
		{
			if (_vehicle.CompletedActions()) {
				List<VehicleAction> possibleActions = new List<VehicleAction>();
				if (roadInfo.IsAtIntersection() 
				    && !hasRightOfWay)
				{
					possibleActions.Add(new VehicleWait(_vehicle));
				}
				if (roadInfo.CanRemainOnRoad() && possibleActions.Count == 0) {
					if (roadInfo.CanTurnRight()) {
						possibleActions.Add(new VehicleTurnRight(_vehicle));
					}
					if (roadInfo.CanTurnLeft()) {
						possibleActions.Add(new VehicleTurnLeft(_vehicle));
					}
					// Forward needs road 1.1 units ahead, while the dead-end fallback below
					// accepts 0.9.
					if (_vehicle.OnRoad(_vehicle.GetForwardPosition(kRangeCanMoveForward))) {
						possibleActions.Add(new VehicleForward(_vehicle));
					}
				}
				if (possibleActions.Count == 0) {
					// Special case at dead end intersections. 
					if (roadInfo.CanRemainOnRoad() && _vehicle.OnRoad(_vehicle.GetForwardPosition(kRangeMustMoveForward))) {
						possibleActions.Add(new VehicleForward(_vehicle));
					}
					else {
						possibleActions.Add(new VehicleUTurn(_vehicle));
					}

				}
				// Integer Random.Range excludes the upper bound, so every option is equally
				// likely. For example, right, left and forward get 1/3 each.
				int i = Random.Range(0, possibleActions.Count);
				_vehicle.QueueAction(possibleActions[i]);
			}
		}
	}
}

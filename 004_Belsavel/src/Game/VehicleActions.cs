/*
 * Defines the motion steps a vehicle runs one at a time. Each step records its start pose in
 * DidEnter and moves a progress value from 0 toward 1 in FixedUpdate at the owner's current speed.
 * It reports completion once that value reaches 1, and it snaps to its exact end pose in DidLeave,
 * which drops any overshoot. Forward and reverse move half a unit, the turns swing 90 degrees
 * about a pivot half a unit to the side, the U-turn spins in place, and the wait lasts a fixed
 * time.
 */
using UnityEngine;

namespace Belsavel.Game {

	public abstract class VehicleAction {
		protected IVehicle _owner;
		
		public VehicleAction(IVehicle owner) {
			_owner = owner;
		}
		
		public virtual void DidEnter() {}
		public virtual void DidLeave() {}
		public virtual void FixedUpdate() {}
		
		/// <summary>
		/// A subclass that keeps this default finishes on its first check.
		/// </summary>
		public virtual bool IsComplete() { 
			return true;
		}
	}

	public class VehicleForward : VehicleAction
	{
		private Vector3 _startPosition;
		private Vector3 _endPosition;
		private float _lerp;
		public VehicleForward(IVehicle owner) : base(owner) {}
		
		public override void DidEnter() {
			_lerp = 0.0f;
			_startPosition = _owner.Position;
			_endPosition = _owner.GetForwardPosition(0.5f);
		}
		
		public override void DidLeave() {
			_owner.Position = _endPosition;
		}
		
		public override void FixedUpdate() {
			// Progress grows by speed times time, so at speed 1 the half-unit step takes one
			// second.
			_lerp += Time.deltaTime * _owner.CurrentSpeed;
			// An overshoot past 1 on the last step is corrected by DidLeave.
			_owner.Position = _startPosition + (_endPosition - _startPosition) * _lerp;
		}
		
		public override bool IsComplete() {
			return _lerp >= 1.0f;
		}
	}

	public class VehicleReverse : VehicleAction
	{
		private Vector3 _startPosition;
		private Vector3 _endPosition;
		private float _lerp;
		public VehicleReverse(IVehicle owner) : base(owner) {}
		
		public override void DidEnter() {
			_lerp = 0.0f;
			_startPosition = _owner.Position;
			// A negative scale puts the target half a unit behind the car.
			_endPosition = _owner.GetForwardPosition(-0.5f);
		}
		
		public override void DidLeave() {
			_owner.Position = _endPosition;
		}
		
		public override void FixedUpdate() {

			_lerp += Time.deltaTime * _owner.CurrentSpeed;
			_owner.Position = _startPosition + (_endPosition - _startPosition) * _lerp;
		}
		
		public override bool IsComplete() {
			return _lerp >= 1.0f;
		}
	}

	public class VehicleTurnLeft : VehicleAction
	{
		private Vector3 _startPosition;
		private Vector3 _endPosition;
		private float _startAngle;
		private float _endAngle;
		private Vector3 _anchor;
		private float _lerp;
		public VehicleTurnLeft(IVehicle owner) : base(owner) {}
		
		public override void DidEnter() {
			_lerp = 0.0f;
			_startPosition = _owner.Position;
			// The end point is half a unit ahead and half a unit to the left.
			_endPosition = _owner.GetForwardPosition(0.5f) - _owner.Right * 0.5f;
			_startAngle = _owner.Rotation;
			_endAngle = _startAngle - 90;
			// The pivot is the local offset (-0.5, 0, 0) turned by the start yaw, which is half a
			// unit to the car's left.
			_anchor = Quaternion.AngleAxis(_startAngle, Vector3.up) 
					* new Vector3(-0.5f, 0, 0);
		}
		
		public override void DidLeave() {
			_owner.Position = _endPosition;
			_owner.Rotation = _endAngle;
		}
		
		public override void FixedUpdate() {
			// The divisor sets the turn time relative to speed. At speed 1 this left turn takes
			// about 2.5 s, while the right turn takes about 1.05 s.
			_lerp += Time.deltaTime * _owner.CurrentSpeed / 2.5132742f;
			// Each step restores the start pose and rotates by the whole accumulated angle, so
			// per-frame errors do not build up.
			_owner.Position = _startPosition;
			_owner.Rotation = _startAngle;
			// A negative angle about up swings the car to its left.
			_owner.RotateAround(_startPosition + _anchor, -_lerp * 90);
		}
		
		public override bool IsComplete() {
			return _lerp >= 1.0f;
		}
	}

	public class VehicleTurnRight : VehicleAction
	{
		private Vector3 _startPosition;
		private Vector3 _endPosition;
		private float _startAngle;
		private float _endAngle;
		private Vector3 _anchor;
		private float _lerp;
		public VehicleTurnRight(IVehicle owner) : base(owner) {}
		
		public override void DidEnter() {
			_lerp = 0.0f;
			_startPosition = _owner.Position;
			_endPosition = _owner.GetForwardPosition(0.5f) + _owner.Right * 0.5f;
			_startAngle = _owner.Rotation;
			_endAngle = _startAngle + 90;
			// The pivot is half a unit to the car's right.
			_anchor = Quaternion.AngleAxis(_startAngle, Vector3.up) * 
						new Vector3(0.5f, 0, 0);
		}

		public override void DidLeave() {
			_owner.Position = _endPosition;
			_owner.Rotation = _endAngle;
		}

		public override void FixedUpdate() {
			_lerp += Time.deltaTime * _owner.CurrentSpeed / 1.0471976f;
			_owner.Position = _startPosition;
			_owner.Rotation = _startAngle;
			_owner.RotateAround(_startPosition + _anchor, _lerp * 90);
		}
		
		public override bool IsComplete() {
			return _lerp >= 1.0f;
		}
	}


	public class VehicleUTurn : VehicleAction
	{
		private Vector3 _startPosition;
		private float _startAngle;
		private float _endAngle;
		private Vector3 _anchor;
		private float _lerp;
		public VehicleUTurn(IVehicle owner) : base(owner) {}
		
		public override void DidEnter() {
			_lerp = 0.0f;
			_startPosition = _owner.Position;
			_startAngle = _owner.Rotation;
			_endAngle = _startAngle - 180;
		}
		
		public override void DidLeave() {
			// Only the yaw changes, so leaving restores the start position exactly.
			_owner.Position = _startPosition;
			_owner.Rotation = _endAngle;
		}

		public override void FixedUpdate() {
			// Timed as if driving a semicircle of diameter 1 (length pi/2); only the yaw turns, the
			// car stays in place.
			_lerp += 2 * Time.deltaTime * _owner.CurrentSpeed / Mathf.PI;
			_owner.Rotation = _startAngle + (_endAngle - _startAngle) * _lerp;
		}
		
		public override bool IsComplete() {
			return _lerp >= 1.0f;
		}
	}

	public class VehicleWait : VehicleAction
	{
		private float _elapsed;
		private const float kDuration = 2.0f;
		
		public VehicleWait(IVehicle owner) : base(owner) {}

		public override void DidEnter() {}

		public override void DidLeave() {}

		public override void FixedUpdate() {
			_elapsed += Time.deltaTime;
		}
		
		public override bool IsComplete() {
			// Counts fixed-step time only, so the wait lasts two seconds whatever the speed.
			return _elapsed >= kDuration;
		}
	}
}

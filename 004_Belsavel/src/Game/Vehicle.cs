/*
 * Drives one pooled traffic car along road tiles as a queue of small motion actions. In each
 * Update the visibility bounds are recentred. Once the queue is empty, Update reads the road
 * ahead, enters or exits the intersection manager and lets the agent queue the next action. In
 * each FixedUpdate the speed is first lowered by braking or raised by acceleration, then the
 * current action is stepped, and the next one is dequeued when it completes. Braking follows a
 * forward raycast against the traffic layer, with a cap on continuous braking followed by a spell
 * in which braking is skipped.
 */
using System;
using System.Collections.Generic;
using Belsavel.CellBoard.NPCs;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Game {

	public class Vehicle : MonoBehaviour, IVehicle, ISpawnable
	{
		/// <summary>
		/// Sideways shift toward the car's right: the brake ray uses half of it and OnRoad uses all
		/// of it.
		/// </summary>
		private const float kRoadCenterOffset = 0.125f;
		private const float kLookaheadRadius = 0.1f;
		private const int kMaxRaycastDistance = 2;
		
		public static string kTrafficLayerName = "Traffic";
		public static string kRoadLayerName = "Roads";

		/// <summary>
		/// Height of the brake ray above the car's origin. VehicleHeight adds its random art offset
		/// to this value.
		/// </summary>
		[HideInInspector]
		public float yOffsetAboveRoad = 0.1f;
		/// <summary>
		/// Shared by all vehicles and resolved by the first Start that finds them still zero.
		/// </summary>
		private static int _trafficLayerMask;
		private static int _roadLayerMask;

		public float CurrentSpeed { get { return _currentSpeed; } }

		public Vector3 Right { get { return transform.right; } }

		public Vector3 Position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		/// <summary>
		/// Returns the y roation of the object.
		/// </summary>
		public float Rotation
		{
			get { return transform.rotation.eulerAngles.y; }
			set 
			{
				// Clearing to identity before the yaw leaves a pure rotation about Y, with no
				// pitch or roll.
				transform.rotation = Quaternion.identity;
				transform.Rotate(new Vector3(0, value, 0));
			}

		}

		/// <summary>
		/// Returns the grid point half a grid unit ahead of this vehicle.
		/// </summary>
		public IntVector2 GridPoint
		{
			get 
			{ 
				// Looks half a unit ahead and rounds. For example, (2.3, 0, 4.0) facing +x becomes
				// (2.8, 4.0), which rounds to (3, 4).
				Vector3 gridPoint = transform.position + transform.forward * 0.5f;
				return IntVector2.Of(
							Mathf.RoundToInt(gridPoint.x), 
							Mathf.RoundToInt(gridPoint.z)); 
			}
		}
		
		public Bounds VisibilityBounds { 
			get { return _bounds; }
		}

		private float _chosenSpeed;
		private float _currentSpeed;
		/// <summary>
		/// True from Awake until Start finishes. Initialize uses it to leave objects that have not
		/// started yet alone.
		/// </summary>
		private bool _firstSetup;
		protected Bounds _bounds;
		private VehicleAgent _agent;
		private Queue<VehicleAction> _actions;
		private VehicleAction _currentAction;
		private int _frameCount;

		/// <summary>
		/// Keeps a brake going for at least minBrakingTime after each hit.
		/// </summary>
		private float _brakingTimeRemaining;
		/// <summary>
		/// Sum of continuous braking time, cleared only when the brake ray finds nothing.
		/// </summary>
		private float _totalTimeBraking;
		/// <summary>
		/// Counts down the spell during which AttemptToBrake returns false without casting.
		/// </summary>
		private float _timeImmuneToBraking;
		public float minSpeed = 1f;
		public float maxSpeed = 1f;
		public float acceleration = 0.5f;
		public float brakingSpeed = 1f;
		public float minBrakingTime = 0.1f;
		public float maxBrakingTime = 2f;
		public float brakeFailRefractoryTime = 1f;
		
		private float _brakeLookAheadDistance = 0.7f;

		private void Awake()
		{
			_firstSetup = true;
			_actions = new Queue<VehicleAction>();
			// Picked once per object, so a pooled car keeps the same top speed each time it is
			// reused.
			_chosenSpeed = UnityEngine.Random.Range(minSpeed, maxSpeed);
		}
		
		private void Start()
		{
			_agent = new VehicleAgent(this);
			_bounds = new Bounds(transform.position, new Vector3(10.0f, 0.5f, 10.0f));
			_firstSetup = false;
			// Reset sets the current speed to the chosen speed, so the car starts at full speed.
			Reset();

			if (_trafficLayerMask == 0) {
				_trafficLayerMask = LayerMask.GetMask(kTrafficLayerName);
			}
			if (_roadLayerMask == 0) {
				_roadLayerMask = LayerMask.GetMask(kRoadLayerName);
			}
		}

		private void FixedUpdate()
		{
			if(AttemptToBrake()) {
				// Braking lowers speed by brakingSpeed per second, down to 0. Otherwise speed
				// rises by acceleration per second, up to _chosenSpeed.
				_currentSpeed = Mathf.Max(_currentSpeed - brakingSpeed * Time.deltaTime, 0f);
			}
			else {
				_currentSpeed = Mathf.Min(_currentSpeed + acceleration * Time.deltaTime, _chosenSpeed);
			}

			// A missing or finished action is replaced by the next one. If the queue is empty the
			// step ends here, and Update then asks the agent for more.
			if (_currentAction == null || _currentAction.IsComplete()) {
				DequeueAction();
				if (_currentAction == null) {
					return;
				}
			}
			_currentAction.FixedUpdate();
		}

		private void Update()
		{
			_bounds.center = transform.position;
			// The road is sampled only when every action has finished.
			if (!CompletedActions()) {
				return;
			}
			VehicleRoadInfo roadInfo = GetRoadInfo();
			bool hasRightOfWay = true;
			if (roadInfo.IsAtIntersection()) {
				IntersectionManagerFactory.Instance.EnterIntersection(this);
				if (!IntersectionManagerFactory.Instance.HasRightOfWay(this)) {
					hasRightOfWay = false;
				}
			}
			else {
				// Leaving the intersection manager when not at an intersection releases any place
				// held there.
				IntersectionManagerFactory.Instance.ExitIntersection(this);
			}
			_agent.Update(roadInfo, hasRightOfWay);
		}

		public bool ShouldReset()
		{
			return _firstSetup;
		}

		public bool CanDespawn() 
		{
			return true;
		}

		public void Despawn() 
		{
			// Exits the intersection manager before disabling, so a despawned car is not left
			// registered there.
			IntersectionManagerFactory.Instance.ExitIntersection(this);
			enabled = false;
		}

		public void Destroy()
		{
			UnityEngine.Object.Destroy(this.gameObject);
		}

		public void Reset()
		{
			_actions.Clear();
			_currentAction = null;
			_currentSpeed = _chosenSpeed;
			_brakingTimeRemaining = 0f;
		}

		public void Initialize()
		{
			// Does nothing until Start has run.
			if (!_firstSetup) {
				enabled = true;
			}
		}

		public void ClearQueuedActions()
		{
			_actions.Clear();
		}

		private void DequeueAction()
		{
			// DidLeave snaps the finished action to its exact end pose before DidEnter records the
			// next start pose, so each action starts where the last one put the car.
			if (_currentAction != null)
			{
				_currentAction.DidLeave ();
				_currentAction = null;
			}
			if (_actions != null && _actions.Count > 0) {
				if ((_currentAction = _actions.Dequeue()) != null) {
					_currentAction.DidEnter();
				}
			}
		}

		public void Brake()
		{
			_brakingTimeRemaining = minBrakingTime;
		}

		private bool AttemptToBrake()
		{
			// While immune the car never brakes and its braking countdown is left untouched.
			if (_timeImmuneToBraking > 0f) {
				_timeImmuneToBraking -= Time.deltaTime;
				return false;
			}

			if (_brakingTimeRemaining > 0f) {
				_totalTimeBraking += Time.deltaTime;
				_brakingTimeRemaining -= Time.deltaTime;
				return true;
			}
			Vector3 rayStart = transform.position + (transform.right * kRoadCenterOffset * 0.5f) + transform.up * yOffsetAboveRoad;
			bool shouldBrake = false;
			// Lookahead scales with speed. At half the chosen speed it is 0.7 × 0.5 = 0.35, plus
			// 0.2, for a ray of 0.55 units.
			float lookahead = _brakeLookAheadDistance * (_currentSpeed / _chosenSpeed);
			shouldBrake = Physics.Raycast(rayStart, 
			                              transform.forward, 
			                              lookahead + 0.2f,
			                              _trafficLayerMask);
			if (shouldBrake)
			{
				_brakingTimeRemaining = minBrakingTime;
				// Past maxBrakingTime of continuous braking the hit is ignored and immunity
				// starts. _totalTimeBraking stays high while blocked, so a car that is still
				// blocked alternates between short brakes and fresh immunity.
				if (_totalTimeBraking > maxBrakingTime) {
					shouldBrake = false;
					_timeImmuneToBraking = brakeFailRefractoryTime;
				}
			}
			else {
				_totalTimeBraking = 0f;
			}
			return shouldBrake;
		}

		/// <summary>
		/// Returns whether or not this Vehicle has finished all of its actions.
		/// </summary>
		public bool CompletedActions()
		{
			return _currentAction == null && _actions.Count == 0;
		}

		/// <summary>
		/// Adds an action for this Vehicle to take.
		/// </summary>
		public void QueueAction(VehicleAction action)
		{
			_actions.Enqueue(action);
		}

		public void RotateAround(Vector3 point,  float angle)
		{
			transform.RotateAround (point, Vector3.up, angle);
		}

		public Vector3 GetForwardPosition(float scale)
		{
			return transform.position + transform.forward * scale;
		}

		public bool OnRoad(Vector3 position)
		{
			// Casts down from one unit above the point, shifted into the right lane, for up to two
			// units against the road layer.
			Vector3 raycastStart = position + (transform.right * kRoadCenterOffset) + Vector3.up;
			return Physics.Raycast(raycastStart, 
			                       Vector3.down, 
			                       kMaxRaycastDistance, 
			                       _roadLayerMask);
		}

		public VehicleRoadInfo GetRoadInfo()
		{
			return VehicleRoadInfo.@from(this);
		}
	}
}

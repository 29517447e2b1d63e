/*
 * Lifts a vehicle's art node by a random height chosen once per object, and raises the vehicle's
 * brake-ray height by the same amount. OnDisable puts both back and OnEnable applies them again.
 * Both skip this work until Start has found the parent components.
 */
using UnityEngine;

namespace Belsavel.Game
{
	public class VehicleHeight : MonoBehaviour
	{
		public float _vehicleOffsetMin = 0;
		public float _vehicleOffsetMax = 0;

		float _vehicleOffset = 0;
		VehicleArtLoader _vehicleArtLoader;
		Vector3 _initialOffset;
		
		// Use this for initialization
		void Start ()
		{
			// With min and max both at their default of 0, the lift is 0.
			_vehicleOffset = UnityEngine.Random.Range(_vehicleOffsetMin, _vehicleOffsetMax);
			_vehicleArtLoader = this.gameObject.GetComponentInParent<VehicleArtLoader>();
			_initialOffset = _vehicleArtLoader.ArtNode.transform.localPosition;
			_vehicleArtLoader.ArtNode.transform.localPosition = new Vector3(_initialOffset.x, _vehicleOffset, _initialOffset.z);
			
			_vehicle = this.gameObject.GetComponentInParent<Vehicle>();
			// The base ray height is saved before the offset is added, so OnDisable can restore
			// it.
			_initialRaycastYOffset = _vehicle.yOffsetAboveRoad;
			_vehicle.yOffsetAboveRoad = this._initialRaycastYOffset + this._vehicleOffset;

		}

		Vehicle _vehicle;
		float _initialRaycastYOffset;
		
		void OnEnable()
		{
			// OnEnable can run before Start, when these references are still null.
			if(_vehicleArtLoader != null)
			{
				_vehicleArtLoader.ArtNode.transform.localPosition = new Vector3(_initialOffset.x, _vehicleOffset, _initialOffset.z);
			}
			
			if (_vehicle != null) {
				_vehicle.yOffsetAboveRoad = this._initialRaycastYOffset + this._vehicleOffset;
			}
		}
		
		void OnDisable()
		{
			if(_vehicleArtLoader != null) _vehicleArtLoader.ArtNode.transform.localPosition = _initialOffset;
			if (_vehicle != null) {
				_vehicle.yOffsetAboveRoad = this._initialRaycastYOffset;
			}
		}
	}

}

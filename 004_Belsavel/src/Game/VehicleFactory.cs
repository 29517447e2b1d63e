/*
 * Pools car prefabs for road spawning, with a limit of 20. It tells the base factory how to get
 * the Vehicle from an object and back, how to place and reset a reused car, and how to switch it
 * on.
 */
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.Game {
    public class VehicleFactory : RoadSpawnFactory<Vehicle>{

        private const int OBJECT_POOL_LIMIT = 20;
        private const string PREFAB_NAME = "Car";


        public VehicleFactory(PrefabLoader prefabLoader) : base(prefabLoader, PREFAB_NAME, OBJECT_POOL_LIMIT){}

        protected override Vehicle GetSpawnable(GameObject newObj) 
        {
            return newObj.GetComponent<Vehicle>();
        }

        protected override GameObject GetObject(Vehicle entity) 
        {
            return entity.gameObject;
        }

        protected override void Reset(GameObject newObj, Vehicle vehicle, Vector3 position) 
        {
            newObj.transform.position = position;
            // Reset clears the action queue and restores full speed before the yaw is zeroed.
            vehicle.Reset();
            vehicle.Rotation = 0;
        }

        protected override void SetUp(Vehicle vehicle) 
        {
            vehicle.Initialize();
        }
    }
}

/*
 * Singleton that spawns traffic vehicles through a VisibilitySpawnManager tied to the main
 * camera's frustum. Awake builds the manager with a VehicleFactory and subscribes to events; Start
 * creates spawn points and begins a passive spawn loop; Update advances the manager every frame.
 * Entering edit mode destroys spawned vehicles and other game modes rebuild spawn points. A board
 * update destroys vehicles and rebuilds spawn points after the next road-connectivity check.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Belsavel.Core;
using Belsavel.GameModes;
using Belsavel.CellBoard;

namespace Belsavel.Game
{
public class TrafficManager : Singleton<TrafficManager> {
  const string TRAFFIC_SPAWN_POINT_PREFAB_NAME = "TrafficSpawnPoint";
  VisibilitySpawnManager<Vehicle> _spawnManager;
  CameraFrustum _cameraFrustum;

  public VisibilitySpawnManager<Vehicle> SpawnManager { get { return _spawnManager; } }

  public bool IsSubscribed { get; set; }

  void Awake()
  {
    Setup();
    RegisterForEvents();
  }
  
  protected override void OnDestroy()
  {
    _spawnManager.Unregister();
    UnregisterForEvents();
    base.OnDestroy();
  }
  
  void Setup()
  {
    PrefabLoader loader = gameObject.GetOrAddComponent<PrefabLoader>();

    if(_cameraFrustum == null)
    {
      Camera cam = Camera.main;
      // Requires Camera.main to exist when Awake runs.
      _cameraFrustum = cam.gameObject.GetOrAddComponent<CameraFrustum>();
    }

    _spawnManager = new VisibilitySpawnManager<Vehicle>(new VehicleFactory(loader), _cameraFrustum);
  }
  
  void Start()
  {
    _spawnManager.RecreateSpawnPoints();
    StartCoroutine(PassiveSpawn());
  }

  void Update()
  {
    _spawnManager.Update(Time.deltaTime);
  }

  IEnumerator PassiveSpawn()
  {
    while( true )
    {
      // The value PassiveSpawn returns is the wait in seconds before it is called again.
      yield return new WaitForSeconds( _spawnManager.PassiveSpawn() );
    }
  }
  
  #region Events
  
  void RegisterForEvents()
  {
    GameContext.GameContextController.OnGameContextUpdated += HandleOnGameContextUpdated;
    
    GameMode.DidEnterGameModeEvent += HandleDidEnterGameModeEvent;
  }
  
  void UnregisterForEvents()
  {
    GameContext.GameContextController.OnGameContextUpdated -= HandleOnGameContextUpdated;
    
    // Also drops a road-connectivity handler still pending from a board update.
    RoadConnectivity.RoadConnectivityCheckFinishedEvent -= HandleRoadConnectivityCheckFinishedEvent;
    
    GameMode.DidEnterGameModeEvent -= HandleDidEnterGameModeEvent;
  }
  
  void HandleDidEnterGameModeEvent(System.Type gameMode)
  {
    if( AppGameModeChangeListener.IsEditMode( gameMode ) )
    {
      Reset();
    }
    else
    {
      _spawnManager.RecreateSpawnPoints();
    }
  }

  void HandleOnGameContextUpdated(Dictionary<string, object> updatedKeys)
  {
    if(updatedKeys.ContainsKey("AppConstants"))
    {
      // New constants only change the maximum spawn count.
      _spawnManager.CalculateMaxSpawnCount();
    }
    
    if(updatedKeys.ContainsKey("Board"))
    {
      Reset();
      // Subscribed for one check only; the handler removes itself after rebuilding spawn points.
      RoadConnectivity.RoadConnectivityCheckFinishedEvent += HandleRoadConnectivityCheckFinishedEvent;
    }
  }

  void HandleRoadConnectivityCheckFinishedEvent()
  {
    _spawnManager.RecreateSpawnPoints();
    RoadConnectivity.RoadConnectivityCheckFinishedEvent -= HandleRoadConnectivityCheckFinishedEvent;
  }

  public bool IsEligibleForSpawnPoint(AppCell cell)
  {
    // Only connected road cells that are not four-way junctions qualify.
    return cell.IsRoad && cell.IsRoadConnected && !cell.IsFourWayJunctionRoad;
  }
  
  void Reset()
  {
    _spawnManager.DestroySpawned();
  }
  
  #endregion
  
  public bool CanSpawnVehicle()
  {
    // Spawning needs citizens enabled in constants and the manager's own check to pass.
    return AppConstants.Instance.CitizenEnabled && _spawnManager.CanSpawn();
  }
}
}

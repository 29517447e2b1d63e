using System.Collections.Generic;
using Belsavel.CellBoard.NPCs;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// Keeps objects about where the camera looks: spawns them one at a time at free spawn points in
	/// view, up to the factory's count, and despawns those that have left the view, handing them back
	/// to the factory.
	/// </summary>
	public class VisibilitySpawnManager<T> where T : class, ISpawnable
	{
		private const float kMinSpawnInterval = 1f;
		private const float kMaxSpawnInterval = 3f;
		private const float kVisibilityCheckInterval = 0.5f;

		/// <summary>
		/// A spawn point is taken while a spawned object is nearer to it than this.
		/// </summary>
		private const float kSpawnPointClearance = 1f;

		private readonly RoadSpawnFactory<T> _factory;
		private readonly CameraFrustum _cameraFrustum;
		private readonly List<T> _spawned = new List<T>();
		private List<Vector3> _spawnPoints = new List<Vector3>();
		private int _maxSpawnCount;
		private float _timeToVisibilityCheck;

		public VisibilitySpawnManager(RoadSpawnFactory<T> factory, CameraFrustum cameraFrustum)
		{
			_factory = factory;
			_cameraFrustum = cameraFrustum;
			_cameraFrustum.FrustumChanged += HandleFrustumChanged;
		}

		public void RecreateSpawnPoints()
		{
			_spawnPoints = _factory.GetSpawnPoints();
			CalculateMaxSpawnCount();
		}

		public void CalculateMaxSpawnCount()
		{
			_maxSpawnCount = _factory.MaxSpawnCount();
		}

		/// <summary>
		/// Spawns one object when the factory allows it, and gives the seconds to wait before the
		/// next try.
		/// </summary>
		public float PassiveSpawn()
		{
			if (_spawnPoints.Count > 0 && _factory.CanSpawn())
			{
				List<Vector3> freePoints = FreeVisibleSpawnPoints();
				T spawned = _factory.Spawn(freePoints[Random.Range(0, freePoints.Count)]);
				if (spawned != null)
				{
					_spawned.Add(spawned);
				}
			}
			return Random.Range(kMinSpawnInterval, kMaxSpawnInterval);
		}

		/// <summary>
		/// True while fewer than the most objects are out and a spawn point in view is free.
		/// </summary>
		public bool CanSpawn()
		{
			return _spawned.Count < _maxSpawnCount && FreeVisibleSpawnPoints().Count > 0;
		}

		/// <summary>
		/// Despawns the objects that have left the view, checking every kVisibilityCheckInterval
		/// seconds and whenever the camera has changed.
		/// </summary>
		public void Update(float deltaTime)
		{
			_timeToVisibilityCheck -= deltaTime;
			if (_timeToVisibilityCheck > 0f)
			{
				return;
			}
			_timeToVisibilityCheck = kVisibilityCheckInterval;
			foreach (T spawned in _spawned.ToArray())
			{
				if (!spawned.ShouldReset() && spawned.CanDespawn() && !_cameraFrustum.IsVisible(spawned.VisibilityBounds))
				{
					spawned.Despawn();
					_spawned.Remove(spawned);
					_factory.Release(spawned);
				}
			}
		}

		public void DestroySpawned()
		{
			foreach (T spawned in _spawned)
			{
				spawned.Despawn();
				spawned.Destroy();
			}
			_spawned.Clear();
		}

		/// <summary>
		/// Stops following the camera and despawns what is out, for a manager that is going away.
		/// </summary>
		public void Unregister()
		{
			_cameraFrustum.FrustumChanged -= HandleFrustumChanged;
			foreach (T spawned in _spawned)
			{
				spawned.Despawn();
			}
			_spawned.Clear();
		}

		private void HandleFrustumChanged()
		{
			_timeToVisibilityCheck = 0f;
		}

		private List<Vector3> FreeVisibleSpawnPoints()
		{
			var freePoints = new List<Vector3>();
			foreach (Vector3 point in _spawnPoints)
			{
				if (_cameraFrustum.IsVisible(new Bounds(point, Vector3.zero)) && !_spawned.Exists(spawned => Vector3.Distance(spawned.Position, point) < kSpawnPointClearance))
				{
					freePoints.Add(point);
				}
			}
			return freePoints;
		}
	}
}

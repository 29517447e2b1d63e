using System.Collections.Generic;
using Belsavel.CellBoard;
using Belsavel.CellBoard.NPCs;
using Belsavel.Core;
using Belsavel.GameModes;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// Makes the objects that travel the roads from one prefab, keeps up to poolLimit despawned ones
	/// for reuse, and knows where on the roads they may start and how many the roads hold.
	/// </summary>
	public abstract class RoadSpawnFactory<T> where T : class, ISpawnable
	{
		private readonly PrefabLoader _prefabLoader;
		private readonly string _prefabName;
		private readonly int _poolLimit;
		private readonly Stack<T> _pool = new Stack<T>();

		protected RoadSpawnFactory(PrefabLoader prefabLoader, string prefabName, int poolLimit)
		{
			_prefabLoader = prefabLoader;
			_prefabName = prefabName;
			_poolLimit = poolLimit;
		}

		protected abstract T GetSpawnable(GameObject newObj);

		protected abstract GameObject GetObject(T entity);

		/// <summary>
		/// Puts a new or pooled object at the position, in its starting state.
		/// </summary>
		protected abstract void Reset(GameObject newObj, T entity, Vector3 position);

		/// <summary>
		/// Sets the object going once it is in place.
		/// </summary>
		protected abstract void SetUp(T entity);

		/// <summary>
		/// An object at the position: a pooled one when there is one, else a new one from the
		/// prefab (null when the prefab cannot be had).
		/// </summary>
		public T Spawn(Vector3 position)
		{
			T entity = null;
			if (_pool.Count > 0)
			{
				entity = _pool.Pop();
				GetObject(entity).SetActive(true);
				Reset(GetObject(entity), entity, position);
				SetUp(entity);
				return entity;
			}
			_prefabLoader.InstantiateObject(_prefabName, newObj =>
			{
				entity = GetSpawnable(newObj);
				Reset(newObj, entity, position);
				SetUp(entity);
			});
			return entity;
		}

		/// <summary>
		/// Takes back a despawned object: kept, inactive, while the pool has room, else destroyed.
		/// </summary>
		public void Release(T entity)
		{
			if (_pool.Count < _poolLimit)
			{
				GetObject(entity).SetActive(false);
				_pool.Push(entity);
			}
			else
			{
				entity.Destroy();
			}
		}

		/// <summary>
		/// The centres of the road tiles TrafficManager finds eligible. A new object faces +z, so
		/// only tiles a road continues from along z qualify.
		/// </summary>
		public List<Vector3> GetSpawnPoints()
		{
			var spawnPoints = new List<Vector3>();
			foreach (Cell cell in CellRegistry.Instance.Cells)
			{
				AppCell road = cell as AppCell;
				if (road != null && TrafficManager.Instance.IsEligibleForSpawnPoint(road)
					&& (IsRoadAt(road.transform.position + Vector3.forward) || IsRoadAt(road.transform.position - Vector3.forward)))
				{
					spawnPoints.Add(road.transform.position);
				}
			}
			return spawnPoints;
		}

		/// <summary>
		/// The spawn schedule's count for the most road tiles the board reaches; none without a
		/// schedule, as before the constants have arrived.
		/// </summary>
		public int MaxSpawnCount()
		{
			if (!AppConstants.IsAvailable())
			{
				return 0;
			}
			int roadTiles = 0;
			foreach (Cell cell in CellRegistry.Instance.Cells)
			{
				AppCell road = cell as AppCell;
				if (road != null && road.IsRoad)
				{
					roadTiles += road.Size.x * road.Size.y;
				}
			}
			int maxSpawnCount = 0;
			int reachedTiles = -1;
			foreach (SpawnLimitMessage limit in AppConstants.Instance.CitizenSpawnSchedule)
			{
				if (limit.minRoadTileCount <= roadTiles && limit.minRoadTileCount > reachedTiles)
				{
					reachedTiles = limit.minRoadTileCount;
					maxSpawnCount = limit.maxSpawnCount;
				}
			}
			return maxSpawnCount;
		}

		/// <summary>
		/// Whether another object may start now: never while the board is being edited, else as
		/// TrafficManager allows.
		/// </summary>
		public bool CanSpawn()
		{
			return !AppGameModeChangeListener.IsEditMode(GameModeManager.Instance.CurrentGameMode.GetType()) && TrafficManager.Instance.CanSpawnVehicle();
		}

		private static bool IsRoadAt(Vector3 position)
		{
			AppCell cell = BoardManager.Instance.GetCellAtPosition(position) as AppCell;
			return cell != null && cell.IsRoad;
		}
	}
}

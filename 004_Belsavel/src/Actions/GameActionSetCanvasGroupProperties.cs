/*
 * Applies optional CanvasGroup settings to a set of GameObjects and can put each one back as it
 * was. Execute snapshots every non-null object's CanvasGroup state, or the fact that it had none,
 * before adding the component if needed and overwriting only the properties that carry a value.
 * Undo walks those snapshots and restores them. Execute must run before Undo. Running Execute
 * twice on the same object makes Dictionary.Add throw for the duplicate key.
 */
using UnityEngine;
using System.Collections.Generic;
using Belsavel.Core;

namespace Belsavel.Actions
{
	public class GameActionSetCanvasGroupProperties : IGameAction
	{
		/// <summary>
		/// A property left null keeps the component's current value on Execute. Only properties
		/// given a value are overwritten.
		/// </summary>
		public bool? interactable;
		public bool? blocksRaycasts;
		public bool? ignoreParentGroups;
		public float? alpha;

		/// <summary>
		/// Filled by Execute and read by Undo, with one entry per object that was processed.
		/// </summary>
		private Dictionary<GameObject, CanvasGroupState> _previousCanvasStateMap;
		public GameObject[] _gameObjects = new GameObject[0];

		public GameActionSetCanvasGroupProperties(GameObject[] gameObjects)
		{
			_gameObjects = gameObjects;
			_previousCanvasStateMap = new Dictionary<GameObject, CanvasGroupState>();
		}

		public void Execute()
		{
			foreach (GameObject gameObject in _gameObjects)
			{
				if (gameObject == null)
				{
					continue;
				}

				CanvasGroupState previousState = new CanvasGroupState(gameObject);
				// The snapshot is taken before GetOrAddComponent, so it still records whether a
				// CanvasGroup existed before this action added one.
				_previousCanvasStateMap.Add(gameObject, previousState);

				CanvasGroup canvasGroup = GameObjectExtensions.GetOrAddComponent<CanvasGroup>(gameObject);
				canvasGroup.interactable = interactable.HasValue ? interactable.Value : canvasGroup.interactable;
				canvasGroup.blocksRaycasts = blocksRaycasts.HasValue ? blocksRaycasts.Value : canvasGroup.blocksRaycasts;
				canvasGroup.ignoreParentGroups = ignoreParentGroups.HasValue ? ignoreParentGroups.Value : canvasGroup.ignoreParentGroups;
				canvasGroup.alpha = alpha.HasValue ? alpha.Value : canvasGroup.alpha;
			}
		}

		public void Stop()
		{
		}

		public void Undo()
		{
			foreach (GameObject gameObject in _previousCanvasStateMap.Keys)
			{
				// An object destroyed since Execute compares equal to null under Unity's
				// overloaded ==, so it is skipped.
				if (gameObject == null)
				{
					continue;
				}

				_previousCanvasStateMap[gameObject].Restore(gameObject);
			}
		}

		private class CanvasGroupState
		{
			private bool _interactable;
			private bool _blocksRaycasts;
			private bool _ignoreParentGroups;
			private bool _hasComponent;
			private float _alpha = 1f;

			public CanvasGroupState(GameObject gameObject)
			{
				Save(gameObject);
			}

			public void Save(GameObject gameObject)
			{
				CanvasGroup canvasGroup = gameObject.GetComponent<CanvasGroup>();
				_hasComponent = canvasGroup != null;
				if (_hasComponent)
				{
					_alpha = canvasGroup.alpha;
					_ignoreParentGroups = canvasGroup.ignoreParentGroups;
					_interactable = canvasGroup.interactable;
					_blocksRaycasts = canvasGroup.blocksRaycasts;
				}
			}

			public void Restore(GameObject gameObject)
			{
				// The object had no CanvasGroup before Execute, so removing it undoes the
				// component that GetOrAddComponent added.
				if (!_hasComponent)
				{
					GameObjectExtensions.RemoveComponent<CanvasGroup>(gameObject);
					return;
				}

				CanvasGroup canvasGroup = GameObjectExtensions.GetOrAddComponent<CanvasGroup>(gameObject);
				canvasGroup.alpha = _alpha;
				canvasGroup.ignoreParentGroups = _ignoreParentGroups;
				canvasGroup.blocksRaycasts = _blocksRaycasts;
				canvasGroup.interactable = _interactable;
			}
		}
	}
}

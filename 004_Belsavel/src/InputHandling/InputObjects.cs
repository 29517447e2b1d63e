using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.GameModes;
using UnityEngine;

namespace Belsavel.InputHandling
{
	/// <summary>
	/// Something the user can tap. A tap ends with "OnObjectTapEnded" sent to the listener (this
	/// object when none), prefixed with the name of the edit mode in force, e.g.
	/// "WallEditModeOnObjectTapEnded".
	/// </summary>
	public class TappableObject : MonoBehaviour
	{
		public GameObject listener;

		public void TapEnded()
		{
			GameObject target = listener != null ? listener : gameObject;
			target.SendMessage(GameModeManager.Instance.CurrentGameModePrefix + "OnObjectTapEnded", this, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Something the user can drag over the board: it follows the touch and tells its object
	/// "OnDragStarted", "OnDragUpdated" and "OnDragEnded".
	/// </summary>
	public class DraggableObject : MonoBehaviour
	{
		public bool IsDragging { get; private set; }

		public void BeginDrag()
		{
			IsDragging = true;
			SendMessage("OnDragStarted", this, SendMessageOptions.DontRequireReceiver);
		}

		public void DragTo(Vector3 position)
		{
			transform.position = position;
			SendMessage("OnDragUpdated", this, SendMessageOptions.DontRequireReceiver);
		}

		public void EndDrag()
		{
			IsDragging = false;
			SendMessage("OnDragEnded", this, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Something the user can turn about its vertical axis; its object hears "OnObjectRotated".
	/// </summary>
	public class RotatableObject : MonoBehaviour
	{
		public void RotateObject(float degrees)
		{
			if (!CanRotate())
			{
				return;
			}
			transform.Rotate(new Vector3(0, degrees, 0));
			SendMessage("OnObjectRotated", this, SendMessageOptions.DontRequireReceiver);
		}

		protected virtual bool CanRotate()
		{
			return true;
		}
	}

	/// <summary>
	/// A cell the user can turn, while the cell allows it.
	/// </summary>
	public class RotatableCell : RotatableObject
	{
		protected override bool CanRotate()
		{
			return GetComponent<Cell>().CanRotateCell();
		}
	}

	/// <summary>
	/// Tapping this object clears the selection.
	/// </summary>
	public class DeselectionTrigger : MonoBehaviour
	{
		private void OnObjectTapEnded(TappableObject tapObject)
		{
			SelectionManager.Instance.Deselect();
		}
	}

	public static class TouchInput
	{
		public static bool IsTouchDown
		{
			get { return Input.touchCount > 0; }
		}
	}

	/// <summary>
	/// Told when the selection manager selects or deselects; active ones only.
	/// </summary>
	public interface ISelectionSubscriber
	{
		void OnManagedSelection();
		void OnManagedDeselection();
		bool IsActive();
	}

	/// <summary>
	/// The one object the user has selected. The object hears "OnSelected" and "OnDeselected"; the
	/// active subscribers, those added and those on the object, are told through
	/// ISelectionSubscriber.
	/// </summary>
	public class SelectionManager : Singleton<SelectionManager>
	{
		private readonly List<ISelectionSubscriber> _subscribers = new List<ISelectionSubscriber>();

		public GameObject SelectedObject { get; private set; }

		public void AddSubscriber(ISelectionSubscriber subscriber)
		{
			if (!_subscribers.Contains(subscriber))
			{
				_subscribers.Add(subscriber);
			}
		}

		public void RemoveSubscriber(ISelectionSubscriber subscriber)
		{
			_subscribers.Remove(subscriber);
		}

		public bool IsSelected(GameObject gameObject)
		{
			return SelectedObject != null && SelectedObject == gameObject;
		}

		public void SelectObject(GameObject gameObject)
		{
			if (IsSelected(gameObject))
			{
				return;
			}
			Deselect();
			SelectedObject = gameObject;
			gameObject.SendMessage("OnSelected", SendMessageOptions.DontRequireReceiver);
			foreach (ISelectionSubscriber subscriber in SubscribersFor(gameObject))
			{
				subscriber.OnManagedSelection();
			}
		}

		public void Deselect()
		{
			GameObject deselected = SelectedObject;
			SelectedObject = null;
			if (deselected != null)
			{
				deselected.SendMessage("OnDeselected", SendMessageOptions.DontRequireReceiver);
				foreach (ISelectionSubscriber subscriber in SubscribersFor(deselected))
				{
					subscriber.OnManagedDeselection();
				}
			}
		}

		private List<ISelectionSubscriber> SubscribersFor(GameObject gameObject)
		{
			List<ISelectionSubscriber> subscribers = new List<ISelectionSubscriber>(_subscribers);
			subscribers.AddRange(gameObject.GetComponents<ISelectionSubscriber>().Where(subscriber => !subscribers.Contains(subscriber)));
			return subscribers.Where(subscriber => subscriber.IsActive()).ToList();
		}
	}
}

using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.InputHandling;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// Told when the call-to-action bubble it showed is tapped.
	/// </summary>
	public interface ICTATap
	{
		void OnCTATap();
	}

	/// <summary>
	/// The call-to-action bubble over a cell: made from the "CTABubble" prefab under the cell and
	/// named after the state it calls to, e.g. an order ready to deliver. State is null while it is
	/// hidden.
	/// </summary>
	public abstract class CTABehaviour : MonoBehaviour
	{
		public const string kBubblePrefabName = "CTABubble";

		private GameObject _bubble;

		public string State { get; private set; }

		public Transform CTATransform
		{
			get { return _bubble == null ? null : _bubble.transform; }
		}

		protected GameObject ShowBubble(string stateName)
		{
			if (_bubble == null)
			{
				PrefabLoader.InstantiateOnObject(gameObject, kBubblePrefabName, bubble => _bubble = bubble);
			}
			State = stateName;
			_bubble.name = stateName;
			_bubble.SetActive(true);
			RefreshContainer();
			return _bubble;
		}

		public void HideCTA()
		{
			State = null;
			if (_bubble != null)
			{
				_bubble.SetActive(false);
			}
		}

		/// <summary>
		/// Puts the bubble on top of the cell's item, whose height is known once it has loaded.
		/// </summary>
		public void RefreshContainer()
		{
			Cell cell = GetComponent<Cell>();
			if (_bubble != null && cell != null && cell.pivot != null)
			{
				_bubble.transform.localPosition = cell.pivot.localPosition + Vector3.up * cell.GetItemColliderHeight();
			}
		}

		protected void SetBubbleShown(bool shown)
		{
			if (_bubble != null)
			{
				_bubble.SetActive(shown && State != null);
			}
		}

		private void OnDestroy()
		{
			if (_bubble != null)
			{
				Destroy(_bubble);
			}
		}
	}

	/// <summary>
	/// A bubble that is tapped: the tap goes to the listener as "OnObjectTapEnded".
	/// </summary>
	public class CTATappableBehaviour : CTABehaviour
	{
		public void ShowTappableCTAForState(string stateName, GameObject listener)
		{
			ShowBubble(stateName).GetOrAddComponent<TappableObject>().listener = listener;
		}
	}

	/// <summary>
	/// The bubble of a cell the user can drag: it is hidden while the cell is dragged.
	/// </summary>
	public class CTADraggableBehaviour : CTABehaviour
	{
		public void ShowCTAForState(string stateName)
		{
			ShowBubble(stateName);
		}

		private void OnDragStarted(DraggableObject draggableObject)
		{
			SetBubbleShown(false);
		}

		private void OnDragEnded(DraggableObject draggableObject)
		{
			SetBubbleShown(true);
			RefreshContainer();
		}
	}
}

using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// A pickup on the board waiting for a tap, shown in a container its controller gives it.
	/// </summary>
	public interface IDoober
	{
		IDooberController Controller { get; set; }
		bool IsVisible { get; set; }
		bool IsHighlighted { get; set; }
		void RefreshContainer(Transform container);
		void Collect();
		void Cleanup();
	}

	/// <summary>
	/// Keeps doobers and shows them.
	/// </summary>
	public interface IDooberController
	{
		void Add(IDoober doober);
		void Collect(IDoober doober);
		void CollectNext();
		void RemoveAll();
		void RefreshContainer(Transform container);
		void Cleanup();
	}

	/// <summary>
	/// Told when a doober's view is tapped and when it is gone.
	/// </summary>
	public interface ICraftDooberViewDelegate
	{
		void DooberTapped();
		void OnViewDismiss();
	}

	/// <summary>
	/// A reward waiting on the board to be tapped up: its view is the "CraftDoober" prefab, and
	/// tapping it collects it, which applies the reward once.
	/// </summary>
	public class CraftDoober : IDoober, ICraftDooberViewDelegate
	{
		public const string kPrefabName = "CraftDoober";

		private readonly IReward _reward;
		private readonly string _imageUrl;
		private CraftDooberView _view;
		private bool _isVisible;
		private bool _isHighlighted;
		private bool _collected;

		public CraftDoober(IReward reward, string imageUrl)
		{
			_reward = reward;
			_imageUrl = imageUrl;
		}

		public IDooberController Controller { get; set; }

		public bool IsVisible
		{
			get { return _isVisible; }
			set
			{
				_isVisible = value;
				if (_view != null)
				{
					_view.SetVisible(value);
				}
			}
		}

		public bool IsHighlighted
		{
			get { return _isHighlighted; }
			set
			{
				_isHighlighted = value;
				if (_view != null)
				{
					_view.SetHighlighted(value);
				}
			}
		}

		public void RefreshContainer(Transform container)
		{
			if (_view == null)
			{
				PrefabLoader.InstantiateOnObject(container.gameObject, kPrefabName, obj =>
				{
					_view = obj.GetComponent<CraftDooberView>();
					_view.Configure(new CraftDooberViewConfig { imageUrl = _imageUrl, viewDelegate = this });
				});
			}
			else
			{
				_view.transform.SetParent(container, false);
			}
			IsVisible = _isVisible;
			IsHighlighted = _isHighlighted;
		}

		/// <summary>
		/// Applies the reward, the first time only, and leaves the controller.
		/// </summary>
		public void Collect()
		{
			if (_collected)
			{
				return;
			}
			_collected = true;
			_reward.Apply();
			if (_view != null)
			{
				_view.PlayCollectionParticle();
			}
			Cleanup();
			if (Controller != null)
			{
				Controller.Collect(this);
			}
		}

		public void Cleanup()
		{
			if (_view != null)
			{
				Object.Destroy(_view.gameObject);
			}
		}

		public void DooberTapped()
		{
			Collect();
		}

		public void OnViewDismiss()
		{
			_view = null;
		}
	}

	/// <summary>
	/// A carousel of slots for doobers, MaxVisible of them side by side; advancing it moves each
	/// slot to the place of the one before it, and the first to the last place.
	/// </summary>
	public class DooberCarouselView : MonoBehaviour, IRecyclable
	{
		[SerializeField] private int _maxVisible = 3;
		[SerializeField] private float _slotSpacing = 1f;

		private Transform[] _slots;

		public int MaxVisible
		{
			get { return _maxVisible; }
		}

		public Transform GetContainer(int index)
		{
			return Slots[index];
		}

		public void AdvanceCarousel()
		{
			Vector3 first = Slots[0].localPosition;
			for (int i = 0; i < Slots.Length - 1; i++)
			{
				Slots[i].localPosition = Slots[i + 1].localPosition;
			}
			Slots[Slots.Length - 1].localPosition = first;
		}

		/// <summary>
		/// Puts every slot back in its first place.
		/// </summary>
		public void OnReuse()
		{
			for (int i = 0; i < Slots.Length; i++)
			{
				Slots[i].localPosition = new Vector3(i * _slotSpacing, 0, 0);
			}
		}

		public void OnStore()
		{
		}

		private Transform[] Slots
		{
			get
			{
				if (_slots == null)
				{
					_slots = new Transform[_maxVisible];
					for (int i = 0; i < _maxVisible; i++)
					{
						_slots[i] = transform.AddChild("Slot" + i).transform;
						_slots[i].localPosition = new Vector3(i * _slotSpacing, 0, 0);
					}
				}
				return _slots;
			}
		}
	}
}

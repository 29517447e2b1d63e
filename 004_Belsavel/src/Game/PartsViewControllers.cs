/*
 * Shows the parts a construction needs and lists the goods held in storage. A
 * PartsNeededItemViewController loads its prefab under a parent object without waiting, then fills
 * the view from its Part whenever Refresh runs. The view sends its go-to-source tap back to that
 * controller, which passes the part's id to an optional navigation subscriber.
 * StorageCollectionViewController serves both as data provider and as element subscriber of the
 * storage list: Present hooks it in and reloads, and Cleanup unhooks it. Each StorageItemView
 * reads its name, count, picture and discard permission from the StorageViewController it is
 * handed.
 */
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Items;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
	/// <summary>
	/// Told when the user asks to go to the building that makes an item.
	/// </summary>
	public interface ICraftNavigationSubscriber
	{
		/// <summary>
		/// Receives the PartId of the part whose source was asked for.
		/// </summary>
		void OnNavigateToSourceBuilding(int itemId);
	}

	/// <summary>
	/// Values one PartsNeededItemView shows, built afresh by each Refresh.
	/// </summary>
	public class PartsNeededItemViewConfig
	{
		public string name;
		public string imagePath;
		public long quantityOwned;
		public long quantityNeeded;
		public bool hasEnough;
		/// <summary>
		/// Kept by the view so its go-to-source tap can be forwarded.
		/// </summary>
		public PartsNeededItemViewController controller;
	}

	/// <summary>
	/// A part something needs: how many the user holds of how many, ticked once there are enough.
	/// </summary>
	public class PartsNeededItemView : MonoBehaviour, IConfigurable<PartsNeededItemViewConfig>
	{
		[SerializeField] private FontController _nameText;
		[SerializeField] private FontController _quantityText;
		[SerializeField] private Image _partImage;
		[SerializeField] private GameObject _hasEnoughView;

		private PartsNeededItemViewController _controller;

		public void Configure(PartsNeededItemViewConfig config)
		{
			_controller = config.controller;
			_nameText.text = config.name;
			// Both counts use "n0" grouping, so 1200 owned of 5000 needed reads as "1,200/5,000"
			// in a culture that groups with commas.
			_quantityText.text = string.Format("{0}/{1}", config.quantityOwned.ToString("n0"), config.quantityNeeded.ToString("n0"));
			_partImage.AsyncLoadSprite(config.imagePath);
			_hasEnoughView.SetActive(config.hasEnough);
		}

		public void OnGoToSourceTapped()
		{
			// Uses the controller stored by the last Configure.
			_controller.OnGoToSourceTapped();
		}
	}

	/// <summary>
	/// Shows one part in a cell made from the prefab under the parent.
	/// </summary>
	public class PartsNeededItemViewController : IPoolableViewController
	{
		private readonly GameObject _parentObject;
		private readonly string _prefabName;
		private readonly ICraftNavigationSubscriber _craftNavigationSubscriber;
		private PartsNeededItemView _view;

		/// <summary>
		/// With no subscriber, the go-to-source tap does nothing.
		/// </summary>
		public PartsNeededItemViewController(GameObject parentObject, ConstructablePart part, string prefabName, ICraftNavigationSubscriber craftNavigationSubscriber = null)
		{
			_parentObject = parentObject;
			Part = part;
			_prefabName = prefabName;
			_craftNavigationSubscriber = craftNavigationSubscriber;
		}

		/// <summary>
		/// Settable so the cell can show another part; Refresh must run afterwards to redraw it.
		/// </summary>
		public ConstructablePart Part { get; set; }

		public void Present()
		{
			// The view exists only once this callback runs, so Refresh calls made before then do
			// nothing; the callback refreshes to show the Part as it is by then.
			PrefabLoader.InstantiateOnObject(_parentObject, _prefabName, obj =>
			{
				_view = obj.GetComponent<PartsNeededItemView>();
				Refresh();
			});
		}

		public void Refresh()
		{
			// Skips configuring while the prefab is still loading and after Dismiss.
			if (_view != null)
			{
				_view.Configure(new PartsNeededItemViewConfig
				{
					name = Part.PartItem.Item.Name,
					imagePath = Part.PartItem.Thumbnail,
					quantityOwned = Part.QuantityOwned,
					quantityNeeded = Part.QuantityNeeded,
					hasEnough = Part.QuantityMissing == 0,
					controller = this
				});
			}
		}

		public void Dismiss()
		{
			if (_view != null)
			{
				// Destroyed under the same prefab name it was made from; clearing _view makes
				// later Refresh and Dismiss calls do nothing.
				PrefabLoader.DestroyObject(_view.gameObject, _prefabName);
				_view = null;
			}
		}

		public void OnGoToSourceTapped()
		{
			if (_craftNavigationSubscriber != null)
			{
				_craftNavigationSubscriber.OnNavigateToSourceBuilding(Part.PartId);
			}
		}
	}

	/// <summary>
	/// Explains what parts are and where they come from.
	/// </summary>
	public class PartsInfoViewController : DialogViewController<PartsInfoViewController>
	{
		public PartsInfoViewController() : base("PartsInfoDialog")
		{
		}

		public static void Present(PartsInfoViewController controller, ViewPresentation presentation)
		{
			PresentDialog(controller, presentation);
		}
	}

	/// <summary>
	/// The storage dialog's list of the goods stored.
	/// </summary>
	public class StorageCollectionView : CollectionView
	{
	}

	/// <summary>
	/// One kind of stored good: its picture, name and count; discarding throws one away.
	/// </summary>
	public class StorageItemView : MonoBehaviour, ICollectionViewElement
	{
		[SerializeField] private FontController _nameText;
		[SerializeField] private FontController _countText;
		[SerializeField] private Image _itemImage;
		[SerializeField] private GameObject _discardButton;

		private int _itemId;

		public int Index { get; set; }

		public StorageViewController Controller { get; set; }

		public void Configure(int itemId)
		{
			_itemId = itemId;
			// Controller must already be set; OnSetupElement sets it just before calling
			// Configure.
			_nameText.text = Controller.GetItemName(itemId);
			_countText.text = Controller.GetNumberInStorage(itemId).ToString("n0");
			_itemImage.AsyncLoadSprite(Controller.GetItemThumbnail(itemId));
			_discardButton.SetActive(Controller.IsDiscardingEnabled);
		}

		public void OnDiscardTapped()
		{
			// Each tap discards exactly one of the item.
			Controller.DiscardItem(_itemId, 1);
		}
	}

	/// <summary>
	/// Fills the storage dialog's list from its storage building.
	/// </summary>
	public class StorageCollectionViewController : ICollectionViewDataProvider, ICollectionElementCallbackSubscriber
	{
		private const string kElementName = "StorageItemCell";

		private readonly StorageCollectionView _collectionView;
		private readonly StorageViewController _controller;

		public StorageCollectionViewController(StorageCollectionView collectionView, StorageViewController controller)
		{
			_collectionView = collectionView;
			_controller = controller;
		}

		public static void Present(StorageCollectionViewController controller)
		{
			// Hooks itself in before reloading, because the reload asks this object for counts and
			// element setup.
			controller._collectionView.DataProvider = controller;
			controller._collectionView.ElementCallbackSubscriber = controller;
			controller.Refresh();
		}

		public void Refresh()
		{
			_collectionView.ReloadData();
		}

		public void Cleanup()
		{
			_collectionView.Cleanup();
			// Afterwards the collection view keeps no reference to this controller.
			_collectionView.DataProvider = null;
			_collectionView.ElementCallbackSubscriber = null;
		}

		public void OnSetupElement(ICollectionViewElement element)
		{
			StorageItemView view = (StorageItemView)element;
			view.Controller = _controller;
			// The element's list index is turned into an item id by the storage controller.
			view.Configure(_controller.GetItemIdFromIndex(element.Index));
		}

		public void OnCleanupElement(ICollectionViewElement element)
		{
		}

		public int GetElementsCount()
		{
			// The list shows indices 0 to this count minus one, and each one goes through
			// GetItemIdFromIndex.
			return _controller.CurrentTotalItemCount;
		}

		public string GetElementName(int index)
		{
			return kElementName;
		}

		public string GetStandinName(int index)
		{
			return kElementName;
		}

		public Size GetElementSize(int index)
		{
			// Every cell is a fixed 160 by 160. The minimum size is the same and neither flexible
			// value lets it grow.
			return new Size(160, 160);
		}

		public Size GetElementMinSize(int index)
		{
			return GetElementSize(index);
		}

		public int GetElementFlexibleWidth(int index)
		{
			return 0;
		}

		public int GetElementFlexibleHeight(int index)
		{
			return 0;
		}
	}
}

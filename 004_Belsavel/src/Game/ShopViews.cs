using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.Events;
using Belsavel.GameModes;
using Belsavel.Game.Items;
using Belsavel.Items;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
	public class ShopViewConfig
	{
		public ShopViewController controller;
		public bool hasSubcategories;
		public bool isBusinessSubcategory;
		public bool isEditingItem;
	}

	/// <summary>
	/// The market slider: the subcategories of the selected category, its items, and for a
	/// business subcategory the permits in hand.
	/// </summary>
	public class ShopView : MonoBehaviour, IConfigurable<ShopViewConfig>
	{
		[SerializeField] private CollectionView _itemCollectionView;
		[SerializeField] private CollectionView _subCategoryCollectionView;
		[SerializeField] private GameObject _itemListView;
		[SerializeField] private GameObject _subcategoryView;
		[SerializeField] private GameObject _permitView;
		[SerializeField] private GameObject _noPermitLabel;
		[SerializeField] private GameObject _editingView;
		[SerializeField] private GameObject _editItemView;
		[SerializeField] private Button _rotateButton;
		[SerializeField] private Button _storeButton;
		[SerializeField] private Button _sellButton;
		[SerializeField] private FontController _infoText;
		[SerializeField] private FontController _permitCountText;
		[SerializeField] private Image _infoImage;

		private ShopViewController _controller;

		public ICollectionView ItemCollectionView
		{
			get { return _itemCollectionView; }
		}

		public ICollectionView SubCategoryCollectionView
		{
			get { return _subCategoryCollectionView; }
		}

		public void Configure(ShopViewConfig config)
		{
			_controller = config.controller;
			_subcategoryView.SetActive(config.hasSubcategories);
			_permitView.SetActive(config.isBusinessSubcategory);
			_editingView.SetActive(config.isEditingItem);
			_infoText.text = _controller.InfoText;
			_infoImage.AsyncLoadSprite(_controller.InfoImagePath);
			_permitCountText.text = _controller.CurrentPermitCount.ToString("n0");
			_noPermitLabel.SetActive(_controller.ShouldShowNoPermitLabel);
		}

		/// <summary>
		/// Shows the item list, or in its place the buttons for the item being edited, each usable
		/// where the item allows it.
		/// </summary>
		public void ShowItemList(bool isVisible)
		{
			_itemListView.SetActive(isVisible);
			_noPermitLabel.SetActive(_controller.ShouldShowNoPermitLabel);
			IEditableGridItem item = _controller.EditedItem;
			_editItemView.SetActive(!isVisible && item != null);
			if (item != null)
			{
				_rotateButton.interactable = item.CanRotateEditableItem();
				_storeButton.interactable = item.CanStoreEditableItem();
				_sellButton.interactable = item.CanSellEditableItem();
			}
		}

		public void OnRotateButtonPressed()
		{
			_controller.RotateEditedItem();
		}

		public void OnStoreButtonPressed()
		{
			_controller.StoreEditedItem();
		}

		public void OnSellButtonPressed()
		{
			_controller.SellEditedItem();
		}

		/// <summary>
		/// A tap on a category tab shows the market again at that category.
		/// </summary>
		public void OnCategoryTapped(int categoryIndex)
		{
			GameActionHighlightItemInMarket.OpenMarketAt(new AppCategorySlotDisplayIndex(categoryIndex, 0));
		}

		public void OnCloseButtonPressed()
		{
			_controller.OnCloseButtonPressed();
		}

		public void OnPermitInfoButtonPressed()
		{
			_controller.OpenPermitInfoDialog();
		}
	}

	public class ShopItemViewConfig
	{
		public int itemId;
		public string name;
		public string cost;
		public string imagePath;
		public bool isLocked;
		public bool isHighlighted;
	}

	/// <summary>
	/// An item of the market: tapped, it is bought and placed; its info button shows its tooltip.
	/// </summary>
	public class ShopItemView : MonoBehaviour, ICollectionViewElement, IConfigurable<ShopItemViewConfig>
	{
		[SerializeField] private FontController _nameText;
		[SerializeField] private FontController _costText;
		[SerializeField] private Image _itemImage;
		[SerializeField] private GameObject _lockedView;
		[SerializeField] private GameObject _highlightArrow;
		[SerializeField] private RectTransform _infoButton;

		private int _itemId;

		public int Index { get; set; }

		public ShopViewController Controller { get; set; }

		public void Configure(ShopItemViewConfig config)
		{
			_itemId = config.itemId;
			_nameText.text = config.name;
			_costText.text = config.cost;
			_itemImage.AsyncLoadSprite(config.imagePath);
			_lockedView.SetActive(config.isLocked);
			_highlightArrow.SetActive(config.isHighlighted);
		}

		public void OnItemTapped()
		{
			if (!_lockedView.activeSelf)
			{
				_highlightArrow.SetActive(false);
				Controller.OnItemTapped(_itemId);
			}
		}

		public void OnInfoButtonPressed()
		{
			Controller.ToggleTooltip(transform as RectTransform, _infoButton, _itemId);
		}
	}

	/// <summary>
	/// Fills the market's item list with the items of the selected place, scrolled to the item
	/// to highlight.
	/// </summary>
	public class ShopItemCollectionViewController : ICollectionViewDataProvider, ICollectionElementCallbackSubscriber, ICollectionElementDataProvider<IAppItem>
	{
		private const string kElementName = "ShopItemCell";

		private readonly ICollectionView _collectionView;
		private readonly ShopViewController _controller;
		private List<IAppItem> _items = new List<IAppItem>();

		public ShopItemCollectionViewController(ICollectionView collectionView, ShopViewController controller)
		{
			_collectionView = collectionView;
			_controller = controller;
			_collectionView.DataProvider = this;
			_collectionView.ElementCallbackSubscriber = this;
		}

		public void ReloadShopItemList(List<IAppItem> items)
		{
			_items = items;
			_collectionView.ReloadData();
			int highlighted = _items.FindIndex(item => item.ItemId == _controller.HighlightItemId);
			CollectionView collectionView = _collectionView as CollectionView;
			if (highlighted >= 0 && collectionView != null)
			{
				collectionView.SpatialHandler.MoveToIndex(highlighted);
			}
		}

		/// <summary>
		/// A list that does not scroll stays where it is.
		/// </summary>
		public void RefreshScrolling(bool enabled)
		{
			CollectionView collectionView = _collectionView as CollectionView;
			if (collectionView != null)
			{
				collectionView.enabled = enabled;
			}
		}

		public void Cleanup()
		{
			_collectionView.Cleanup();
			_collectionView.DataProvider = null;
			_collectionView.ElementCallbackSubscriber = null;
		}

		public IAppItem GetElementData(int index)
		{
			return _items[index];
		}

		public void OnSetupElement(ICollectionViewElement element)
		{
			ShopItemView view = (ShopItemView)element;
			IAppItem item = GetElementData(element.Index);
			view.Controller = _controller;
			view.Configure(new ShopItemViewConfig
			{
				itemId = item.ItemId,
				name = item.Item.Name,
				cost = CostText(item),
				imagePath = item.Thumbnail,
				isLocked = !item.IsUnlocked,
				isHighlighted = _controller.ShowHighlightArrow && item.ItemId == _controller.HighlightItemId
			});
		}

		public void OnCleanupElement(ICollectionViewElement element)
		{
		}

		/// <summary>
		/// Free when in storage; else its gems, its currencies, or its coins.
		/// </summary>
		private static string CostText(IAppItem item)
		{
			if (BoardStorageManager.Instance.HasItem(item.ItemId))
			{
				return SharedStrings.NoCost;
			}
			if (item.FavorCost > 0)
			{
				return CurrencyManager.Instance.FormatCurrencyString(item.FavorCost);
			}
			if (item.CurrencyCost.IsValid())
			{
				return string.Join(" ", item.CurrencyCost.CurrencyAmounts.Select(amount => CurrencyManager.Instance.FormatCurrencyString((int)amount.Amount)));
			}
			return CurrencyManager.Instance.FormatCurrencyString(item.LegacyCurrencyCost);
		}

		public int GetElementsCount()
		{
			return _items.Count;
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
			return new Size(200, 240);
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

	/// <summary>
	/// What the market's subcategory list tells its owner, and asks it.
	/// </summary>
	public interface IShopSubCategoryCollectionViewControllerDelegate
	{
		List<AppCategorySlotMessage> SubcategoryList { get; }
		bool IsIndexEnabled(int index);
		void OnSubCategoryTapped(int subcategoryIndex);
	}

	/// <summary>
	/// A subcategory tab of the market, with its badge.
	/// </summary>
	public class ShopSubCategoryView : MonoBehaviour, ICollectionViewElement, ISelectableElement
	{
		[SerializeField] private FontController _nameText;
		[SerializeField] private GameObject _badge;
		[SerializeField] private FontController _badgeText;
		[SerializeField] private GameObject _selectedView;

		private bool _selected;

		public int Index { get; set; }

		public ShopSubCategoryCollectionViewController Controller { get; set; }

		public ElementSelectionCallback OnElementSelected { get; set; }

		public bool Selected
		{
			get { return _selected; }
			set
			{
				_selected = value;
				_selectedView.SetActive(value);
			}
		}

		public void Configure(string name, int badgeCount)
		{
			_nameText.text = name;
			_badge.SetActive(badgeCount > 0);
			_badgeText.text = badgeCount.ToString("n0");
		}

		public void OnTapped()
		{
			Controller.OnSubCategoryTapped(Index);
		}
	}

	/// <summary>
	/// Fills the market's subcategory tabs, badged by the badging delegate; a tap on an enabled
	/// tab goes to the delegate.
	/// </summary>
	public class ShopSubCategoryCollectionViewController : ICollectionViewDataProvider, ICollectionElementCallbackSubscriber
	{
		private const string kElementName = "ShopSubCategoryCell";

		private readonly ICollectionView _collectionView;
		private readonly IShopSubCategoryCollectionViewControllerDelegate _delegate;
		private readonly IShopBadgingDelegate _badgingDelegate;

		public ShopSubCategoryCollectionViewController(ICollectionView collectionView, IShopSubCategoryCollectionViewControllerDelegate viewControllerDelegate, IShopBadgingDelegate badgingDelegate)
		{
			_collectionView = collectionView;
			_delegate = viewControllerDelegate;
			_badgingDelegate = badgingDelegate;
			_collectionView.DataProvider = this;
			_collectionView.ElementCallbackSubscriber = this;
			_collectionView.ElementSelector.AllowDeselection = false;
			_collectionView.ElementSelector.AllowMultiselection = false;
		}

		public void ReloadData()
		{
			_collectionView.ReloadData();
		}

		public void SelectIndex(int index)
		{
			_collectionView.ElementSelector.SelectedIndex = index;
		}

		public void Cleanup()
		{
			_collectionView.Cleanup();
			_collectionView.DataProvider = null;
			_collectionView.ElementCallbackSubscriber = null;
		}

		public void OnSubCategoryTapped(int index)
		{
			if (_delegate.IsIndexEnabled(index))
			{
				_delegate.OnSubCategoryTapped(index);
			}
		}

		public void OnSetupElement(ICollectionViewElement element)
		{
			ShopSubCategoryView view = (ShopSubCategoryView)element;
			view.Controller = this;
			view.Configure(_delegate.SubcategoryList[element.Index].BaseCategorySlot.name, _badgingDelegate.BadgeCount(element.Index));
		}

		public void OnCleanupElement(ICollectionViewElement element)
		{
		}

		public int GetElementsCount()
		{
			return _delegate.SubcategoryList.Count;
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
			return new Size(160, 80);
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

	/// <summary>
	/// The badges of the market's subcategory tabs, counted while the market shows a category.
	/// </summary>
	public interface IShopBadgingDelegate
	{
		void Setup();
		void Cleanup();
		int BadgeCount(int subcategoryIndex);
	}

	public class NullShopBadgingDelegate : IShopBadgingDelegate
	{
		public void Setup()
		{
		}

		public void Cleanup()
		{
		}

		public int BadgeCount(int subcategoryIndex)
		{
			return 0;
		}
	}

	/// <summary>
	/// Badges each subcategory with the unlocked items in it the user has not seen.
	/// </summary>
	public class ShopCategoryDelegate : IShopBadgingDelegate
	{
		private readonly List<AppCategorySlotMessage> _subcategories;
		private readonly List<int> _badgeCounts = new List<int>();

		public ShopCategoryDelegate(List<AppCategorySlotMessage> subcategories)
		{
			_subcategories = subcategories;
		}

		public void Setup()
		{
			_badgeCounts.Clear();
			_badgeCounts.AddRange(_subcategories.Select(slot => (slot._itemIds ?? new List<int>())
				.Count(itemId => ItemFactory.LoadById<IAppItem>(itemId).IsUnlocked && !SeenFlagManager.IsSeen(itemId.ToString(), SeenFlagType.Item))));
		}

		public void Cleanup()
		{
			_badgeCounts.Clear();
		}

		public int BadgeCount(int subcategoryIndex)
		{
			return _badgeCounts.ContainsIndex(subcategoryIndex) ? _badgeCounts[subcategoryIndex] : 0;
		}
	}

	/// <summary>
	/// Badges each business subcategory with the permits in hand for its businesses.
	/// </summary>
	public class ShopBusinessSubCategoryDelegate : IShopBadgingDelegate
	{
		private readonly List<AppCategorySlotMessage> _subcategories;
		private readonly List<int> _badgeCounts = new List<int>();

		public ShopBusinessSubCategoryDelegate(List<AppCategorySlotMessage> subcategories)
		{
			_subcategories = subcategories;
		}

		public void Setup()
		{
			_badgeCounts.Clear();
			_badgeCounts.AddRange(_subcategories.Select(slot => (slot._itemIds ?? new List<int>()).Select(itemId => ItemFactory.LoadById<IAppItem>(itemId).SubCategory)
				.Distinct().Sum(subcategory => PermitManager.Instance.GetPermitOwnedCountForSubCategory(subcategory))));
		}

		public void Cleanup()
		{
			_badgeCounts.Clear();
		}

		public int BadgeCount(int subcategoryIndex)
		{
			return _badgeCounts.ContainsIndex(subcategoryIndex) ? _badgeCounts[subcategoryIndex] : 0;
		}
	}

	/// <summary>
	/// What the market does with an item the user picked.
	/// </summary>
	public interface IShopInputDelegate
	{
		void OnItemTapped(int itemId);
	}

	/// <summary>
	/// Hands the picked item to the board: a ground tile or a wall to the edit mode that lays it
	/// where the user taps, a wall decoration as a new one the user puts on a wall. Any other item
	/// is bought (or taken out of storage) and placed on the board at the spot its position finder
	/// recommends; an item with no valid spot is not placed. A road first enters road edit mode.
	/// </summary>
	public class ShopInputDelegate : IShopInputDelegate
	{
		public void OnItemTapped(int itemId)
		{
			IAppItem item = ItemFactory.LoadById<IAppItem>(itemId);
			if (item.Category == AppCategory.GROUND)
			{
				BoardManager.Instance.EnterGroundEditMode(itemId);
				return;
			}
			if (item.Category == AppCategory.WALL)
			{
				EventManager.Broadcast(new EnterWallEditModeEvent(itemId));
				return;
			}
			if (item.Category == AppCategory.WALL_DECORATION)
			{
				// The user drags the new decoration to a wall; letting go adds it there.
				EventManager.Broadcast(new InstantiateWallDecoItemEvent(itemId, deco => { }));
				return;
			}
			if (item.IsRoad)
			{
				GameModeManager.Instance.EnableGameMode<RoadEditMode>();
			}
			BoardCellFactory.Instance.CreateCell(itemId, cell =>
			{
				if (!cell.IsItemPlacementValid() || !cell.AddItem())
				{
					cell.DestroyCell();
				}
			});
		}
	}

	/// <summary>
	/// The name and description of a market item, beside its cell.
	/// </summary>
	public class ShopItemTooltipView : MonoBehaviour
	{
		[SerializeField] private FontController _nameText;
		[SerializeField] private FontController _descriptionText;

		public void Configure(IAppItem item)
		{
			_nameText.text = item.Item.Name;
			AppItem appItem = item as AppItem;
			_descriptionText.text = appItem == null || appItem.Message == null ? string.Empty : appItem.Message.flavorText;
		}
	}

	public class ShopItemTooltipViewController
	{
		private const string kPrefabName = "ShopItemTooltip";

		private readonly RectTransform _view;
		private readonly RectTransform _sourceButton;
		private readonly int _itemId;
		private readonly Direction _direction;
		private ViewLoadRequest _viewLoadRequest = new ViewLoadRequest();
		private Tooltip _tooltip;

		public ShopItemTooltipViewController(RectTransform view, RectTransform sourceButton, int itemId, Direction direction)
		{
			_view = view;
			_sourceButton = sourceButton;
			_itemId = itemId;
			_direction = direction;
		}

		public static void Present(ShopItemTooltipViewController controller)
		{
			controller._viewLoadRequest = ViewManagerRegistry.MainViewManager.Create<Tooltip>(kPrefabName, tooltip =>
			{
				controller._tooltip = tooltip;
				tooltip.GetComponent<ShopItemTooltipView>().Configure(ItemFactory.LoadById<IAppItem>(controller._itemId));
				tooltip.AddIgnoreTouchArea(controller._sourceButton);
				tooltip.ShowOnView(controller._view, controller._direction);
			});
		}

		public bool IsShowing()
		{
			return _tooltip != null && _tooltip.IsShowing;
		}

		public void Dismiss()
		{
			_viewLoadRequest.Cancel();
			if (_tooltip != null)
			{
				_tooltip.Hide();
				_tooltip = null;
			}
		}
	}

	/// <summary>
	/// Opens the market at a category and subcategory.
	/// </summary>
	public class GameActionHighlightCategoryInMarket
	{
		private readonly AppCategorySlotDisplayIndex _slot;

		public GameActionHighlightCategoryInMarket(AppCategorySlotDisplayIndex slot)
		{
			_slot = slot;
		}

		public void Execute()
		{
			GameActionHighlightItemInMarket.OpenMarketAt(_slot);
		}
	}

	/// <summary>
	/// Opens the market at the first place that sells the item, pointing at it.
	/// </summary>
	public class GameActionHighlightItemInMarket
	{
		private readonly int _itemId;
		private readonly bool _showArrow;

		public GameActionHighlightItemInMarket(int itemId, bool showArrow)
		{
			_itemId = itemId;
			_showArrow = showArrow;
		}

		public void Execute()
		{
			List<AppCategorySlotDisplayIndex> places = MarketPlaces;
			int found = places.FindIndex(index => AppCategorySlotList.Instance.GetShopItemsForCategorySlot(index).Exists(item => item.ItemId == _itemId));
			if (found < 0)
			{
				return;
			}
			OpenMarketAt(places[found], _itemId, _showArrow);
		}

		/// <summary>
		/// Shows the market at the place, anew when it is showing already.
		/// </summary>
		internal static void OpenMarketAt(AppCategorySlotDisplayIndex place, int highlightItemId = -1, bool showArrow = false)
		{
			if (ShopViewController.Instance.IsShowing)
			{
				ShopViewController.Instance.Dismiss();
			}
			ShopViewController.Instance.Setup(place.categoryIndex, place.subCategoryIndex, highlightItemId, showArrow);
			ShopViewController.Instance.Present(ViewPresentation.Immediate);
		}

		/// <summary>
		/// Every category and subcategory of the market.
		/// </summary>
		internal static List<AppCategorySlotDisplayIndex> MarketPlaces
		{
			get
			{
				var places = new List<AppCategorySlotDisplayIndex>();
				List<AppCategorySlotMessage> categories = AppCategorySlotList.Instance.TopLevelCategorySlots;
				for (int i = 0; i < categories.Count; i++)
				{
					int subcategoryCount = categories[i].GetSubCategories().Count;
					for (int j = 0; j < System.Math.Max(1, subcategoryCount); j++)
					{
						places.Add(new AppCategorySlotDisplayIndex(i, j));
					}
				}
				return places;
			}
		}
	}

	/// <summary>
	/// Opens the market at the businesses a permit buys: its subcategory's, or for a universal
	/// permit the first businesses of the market.
	/// </summary>
	public class GameActionHighlightPermitInMarket
	{
		private readonly Permit _permit;

		public GameActionHighlightPermitInMarket(Permit permit)
		{
			_permit = permit;
		}

		public void Execute()
		{
			foreach (AppCategorySlotDisplayIndex place in GameActionHighlightItemInMarket.MarketPlaces)
			{
				if (AppCategorySlotList.Instance.GetShopItemsForCategorySlot(place).Exists(item => item.IsBusiness && (_permit.IsUniversal() || item.SubCategory == _permit.SubCategory)))
				{
					GameActionHighlightItemInMarket.OpenMarketAt(place);
					return;
				}
			}
		}
	}
}

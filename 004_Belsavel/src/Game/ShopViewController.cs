/*
 * Runs the shop panel as a lazily created singleton. It tracks the selected category and
 * subcategory indices, builds a cached and optionally filtered item list from the category-slot
 * model, and feeds that list to item and subcategory collection controllers that draw into a
 * ShopView. Present pushes ShowView to the presentation manager. ShowView finds or creates the
 * reusable view, attaches listeners, configures the view and subscribes to its events;
 * OnViewShowBegin then applies the pending selection, HUD state and board design mode, and
 * OnViewDismiss tears everything down and drops the singleton. The item cache is cleared whenever
 * the selection, storage or locked-item filter changes, and is rebuilt on the next read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Belsavel.CellBoard;
using Belsavel.CellBoard.Items;
using Belsavel.Core;
using Belsavel.GameModes;
using Belsavel.InputHandling;
using Belsavel.Market;
using Belsavel.UI;
using UnityEngine;
using Belsavel.Game;
using Belsavel.Game.Items;
using Belsavel.Currency;

namespace Belsavel.Game
{
	/// <summary>
	/// Acts as the delegate of the subcategory collection, as a listener of the item edit mode, and
	/// as a subscriber to its view's show, hide and dismiss events.
	/// </summary>
	public class ShopViewController : IShopSubCategoryCollectionViewControllerDelegate,
		IGameModeListener, IGameModeListener<EditableItemEditMode>,
		IViewEventSubscriber, IViewShowBeginSubscriber, IViewHideBeginSubscriber, IViewDismissSubscriber
	{
		#region Constants

		/// <summary>
		/// Index of the category whose items MarkSeenItems never marks as seen.
		/// </summary>
		private const int kFeaturedCategoryIndex = 0;
		/// <summary>
		/// Index of the category that makes SetupHUDState push the landmark HUD state instead of
		/// the plain market state.
		/// </summary>
		private const int kLandmarkCategoryIndex = 6;
		public const string kPermitTargetTransform = "SHOP_PERMIT_ICON";

		#endregion

		#region Fields

		/// <summary>
		/// Backing field for Instance; OnViewDismiss sets it to null, so the next read of Instance
		/// builds a fresh controller with default state.
		/// </summary>
		private static ShopViewController _instance;

		/// <summary>
		/// Subcategory index requested by Setup. It is applied only by SetupInitialSelection,
		/// either at once when the view exists or when the view begins showing.
		/// </summary>
		private int _initialSelectedSubCategoryIndex = 0;
		/// <summary>
		/// Id of the last tapped item. HandleCoinPackagePurchase retries the tap with it, and 0
		/// means no tap is pending.
		/// </summary>
		private int _selectedItemId = 0;
		/// <summary>
		/// Forced to false while an item is being edited; ShouldShowNoPermitLabel reads it.
		/// </summary>
		private bool _isShowingItemList = false;
		/// <summary>
		/// Starts as a null object so that Cleanup can be called before any category has been
		/// chosen; the SelectedCategoryIndex setter replaces it.
		/// </summary>
		IShopBadgingDelegate _badgingDelegate = new NullShopBadgingDelegate();

		private ShopItemCollectionViewController _shopItemCollectionViewController;

		bool _scrollingEnabled = true;
		private ShopItemTooltipViewController _shopItemTooltipViewController;
		private ShopView _shopView;
		/// <summary>
		/// When false, ShopItemList drops every item whose IsUnlocked is false.
		/// </summary>
		private bool _shouldShowLockedItems = true;

		#endregion

		#region Constructors

		/// <summary>
		/// Private, so instances are created only through Instance.
		/// </summary>
		ShopViewController()
		{
			this.InputDelegate = new ShopInputDelegate();
			this.HighlightSubcategoryIndex = AppCategorySlotDisplayIndex.None;
		}

		#endregion

		#region Static Properties

		/// <summary>
		/// Starts with an empty handler, so ShowView can invoke it without a null check.
		/// </summary>
		public static event Action OnViewShow = () => { };

		#endregion

		#region IViewEventSubscriber Methods

		public bool IsSubscribed { get; set; }

		#endregion

		#region Properties

		/// <summary>
		/// A null value means the cache is stale; the ShopItemList getter rebuilds it.
		/// </summary>
		private List<IAppItem> _shopItemList;
		bool _subcategoryInteractionDisabled = false;

		List<AppCategorySlotMessage> CategoryList
		{
			get
			{
				return GameContextModel<CategorySlotDictionaryMessage, AppCategorySlotList>.Instance.TopLevelCategorySlots;
			}
		}

		AppCategorySlotMessage CurrentCategory
		{
			get
			{
				// Returns null when the list has no entry at the selected index, for example the
				// -1 used while an item is being edited.
				if (this.CategoryList.ContainsIndex(this.SelectedCategoryIndex))
				{
					return this.CategoryList[this.SelectedCategoryIndex];
				}
				return null;
			}
		}

		public List<AppCategorySlotMessage> SubcategoryList
		{
			get
			{
				if(this.CategoryList.ContainsIndex(this.SelectedCategoryIndex))
				{
					return this.CategoryList[this.SelectedCategoryIndex].GetSubCategories();
				}
				// Returns an empty list rather than null, so HasSubcategories and the index checks
				// still work when no category is valid.
				return new List<AppCategorySlotMessage>();
			}
		}

		AppCategorySlotMessage CurrentSubcategory
		{
			get
			{
				if(this.SubcategoryList.ContainsIndex(this.SelectedSubCategoryIndex))
				{
					return this.SubcategoryList[this.SelectedSubCategoryIndex];
				}
				return null;
			}
		}

		/// <summary>
		/// Builds the list for the (category, subcategory) pair on first read and keeps it until it
		/// is set to null. For example, with locked items hidden and three items of which one is
		/// locked, the cache holds two.
		/// </summary>
		List<IAppItem> ShopItemList
		{
			get
			{
				if (_shopItemList == null)
				{
					// Get all of the items from the market
					_shopItemList = GameContextModel<CategorySlotDictionaryMessage, AppCategorySlotList>.Instance.GetShopItemsForCategorySlot(new AppCategorySlotDisplayIndex(SelectedCategoryIndex, SelectedSubCategoryIndex));

					// Filter out items that are locked. (from the Shop)
					if (!_shouldShowLockedItems)
					{
						// Builds a new list that keeps the unlocked items in their original order.
						var unlockedItems = new List<IAppItem>();

						for (var i = 0; i < _shopItemList.Count; i++)
						{
							var appItem = _shopItemList[i];
							if (appItem.IsUnlocked)
							{
								unlockedItems.Add(appItem);
							}
						}

						_shopItemList = unlockedItems;
					}
				}

				return _shopItemList;
			}
			set
			{
				_shopItemList = value;
			}
		}

		/// <summary>
		/// For a business subcategory, uses the permit thumbnail for the first item's subcategory.
		/// If that subcategory has no items, it falls through to the category image, and it returns
		/// an empty string when there is no category.
		/// </summary>
		public string InfoImagePath
		{
			get
			{
				if(IsBusinessSubcategory)
				{
					var appItem = ShopItemList.GetFirst();
					if (appItem != null)
					{
						var appPermit = PermitManager.Instance.GetPermitItemForSubCategory(appItem.SubCategory);

						return appPermit.CellBoardItem.Thumbnail;
					}
				}

				if( CurrentCategory != null )
				{
					return CurrentCategory.BaseCategorySlot.image;
				}

				return string.Empty;
			}
		}

		/// <summary>
		/// Prefers the subcategory name and falls back to the category name.
		/// </summary>
		public string InfoText
		{
			get
			{
				if(CurrentSubcategory != null)
				{
					return CurrentSubcategory.BaseCategorySlot.name;
				}
				else if(CurrentCategory != null)
				{
					return CurrentCategory.BaseCategorySlot.name;
				}

				return string.Empty;
			}
		}

		/// <summary>
		/// Reads the display value keyed by the first item's subcategory. Returns 0 when the
		/// subcategory is not a business subcategory or has no items.
		/// </summary>
		public int CurrentPermitCount
		{
			get
			{
				if(IsBusinessSubcategory)
				{
					var shopItem = this.ShopItemList.GetFirst();

					if(shopItem != null)
					{
						return DisplayValueManager.GetDisplayValue<int>(AppDisplayValueManager.GetKeyForPermit(shopItem.CellBoardItem.SubCategory));
					}
				}
				return 0;
			}
		}

		public bool ShouldShowNoPermitLabel
		{
			get
			{
				// True only when all four conditions hold: a business subcategory, zero permits,
				// at least one item, and a visible list.
				return IsBusinessSubcategory && CurrentPermitCount == 0 && HasItems && _isShowingItemList;
			}
		}

		/// <summary>
		/// While interaction is disabled, only the highlighted subcategory stays enabled. For
		/// example, with the highlight on subcategory 2, index 2 is enabled and index 1 is not.
		/// </summary>
		public bool IsIndexEnabled(int index)
		{
			return SubcategoryInteractionDisabled == false ||
				 index == this.HighlightSubcategoryIndex.subCategoryIndex;
		}

		public bool IsScrollingEnabled
		{
			get
			{
				return _scrollingEnabled;
			}

			set
			{
				// The value is always stored, but it is pushed to the item collection only if that
				// collection's controller already exists.
				_scrollingEnabled = value;
				if (_shopItemCollectionViewController != null)
				{
					_shopItemCollectionViewController.RefreshScrolling(value);
				}
			}
		}

		public bool SubcategoryInteractionDisabled
		{
			get { return _subcategoryInteractionDisabled; }
			set
			{
				// Reloads only when the value actually changes, and only while a view exists,
				// because creating the subcategory controller reads _shopView.
				if (_subcategoryInteractionDisabled != value)
				{
					_subcategoryInteractionDisabled = value;
					if (_shopView != null)
					{
						SubCategoryCollectionViewController.ReloadData();
					}
				}
			}
		}

		public IShopInputDelegate InputDelegate { get; set; }

		public bool ShouldShowLockedItems
		{
			get
			{
				return _shouldShowLockedItems;
			}

			set
			{
				_shouldShowLockedItems = value;
				// Clears the cache so that the new filter takes effect on the next read.
				ShopItemList = null;
			}
		}

		public int HighlightItemId { get; private set; }
		public AppCategorySlotDisplayIndex HighlightSubcategoryIndex { get; set; }
		public Direction HighlightArrowDirection { get; set; }
		public bool DismissHighlightArrowOnTouch { get; set; }
		public bool ShowHighlightArrow { get; set; }
		public bool IsPresenting { get; private set; }

		public bool IsShowing
		{
			get
			{
				return _shopView != null;
			}
		}

		/// <summary>
		/// A category index of -1 marks item edit mode; SetupHUDState, ShowItemList and
		/// HandleCategorySlotListChanged all branch on it.
		/// </summary>
		public bool IsEditingItem
		{
			get
			{
				return this.SelectedCategoryIndex == -1;
			}
		}

		public static ShopViewController Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new ShopViewController();
				}

				return _instance;
			}
			private set
			{
				_instance = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Records the selection and highlight options. The selection is applied immediately when a
		/// view is open; otherwise OnViewShowBegin applies it later.
		/// </summary>
		public void Setup(
			int selectedCategoryIndex = 0,
			int selectedSubCategoryIndex = 0,
			int highlightItemId = -1,
			bool showHighlightArrow = false,
			bool dismissHighlightArrowOnTouch = true,
			Direction arrowDirection = Direction.None)
		{
			// MarkSeenItems must run while ShopItemList still describes the old category, so it
			// comes before the cache is cleared and before the index changes.
			if (this.SelectedCategoryIndex != selectedCategoryIndex)
			{
				if (_shopView != null)
				{
					this.MarkSeenItems();
				}
				this.ShopItemList = null;
			}

			// Setting the category index also rebuilds the badging delegate.
			this.SelectedCategoryIndex = selectedCategoryIndex;
			_initialSelectedSubCategoryIndex = selectedSubCategoryIndex;

			this.HighlightItemId = highlightItemId;
			this.ShowHighlightArrow = showHighlightArrow;
			this.DismissHighlightArrowOnTouch = dismissHighlightArrowOnTouch;
			this.HighlightArrowDirection = arrowDirection;

			if (_shopView != null)
			{
				SetupInitialSelection();
			}
		}

		public void Present(ViewPresentation type)
		{
			// Does nothing while a view is open; ShowView runs only when the presentation manager
			// calls it.
			if (_shopView == null )
			{
				this.IsPresenting = true;
				ViewPresentationManager.Instance.Push(this.ShowView, type);
			}
		}

		private void ShowView()
		{
			ViewManagerRegistry.MainViewManager.FindReuseOrCreate<ReusableView>("ShopSlider", reusableView =>
			{
				// Listeners are attached and _shopView is set before Refresh, because Refresh does
				// nothing without a view.
				this.AddListeners();

				_shopView = reusableView.GetComponent<ShopView>();

				this.Refresh();

				reusableView.SubscribeToViewEvents(this);
				reusableView.Show();
				OnViewShow();
			});

			CoreLoopTrackUtils.LogCore("HUDClicks", "Open", "Market", string.Empty, string.Empty, string.Empty, string.Empty);
		}

		/// <summary>
		/// Only hides the view and forgets it; the teardown of controllers, listeners and the
		/// singleton happens in OnViewDismiss.
		/// </summary>
		public void Dismiss()
		{
			if (_shopView != null)
			{
				var view = _shopView.GetComponent<ReusableView>();
				view.Hide();
				_shopView = null;
			}
		}

		void SetupHUDState()
		{
			// Removes all three market states first, so exactly one is pushed: edit for -1,
			// landmark for category 6, and plain market otherwise.
			RemoveHUDState();

			if (this.SelectedCategoryIndex == -1)
			{
				HUDStack.Instance.Push(HUDStack.State.MarketEdit);
			}
			else if (this.SelectedCategoryIndex == ShopViewController.kLandmarkCategoryIndex)
			{
				HUDStack.Instance.Push(HUDStack.State.MarketLandmark);
			}
			else
			{
				HUDStack.Instance.Push(HUDStack.State.Market);
			}
		}

		void RemoveHUDState()
		{
			HUDStack.Instance.Remove(HUDStack.State.MarketLandmark);
			HUDStack.Instance.Remove(HUDStack.State.MarketEdit);
			HUDStack.Instance.Remove(HUDStack.State.Market);
		}

		/// <summary>
		/// Does nothing without a view; otherwise it passes the derived flags to the view.
		/// </summary>
		public void Refresh()
		{
			if (_shopView != null)
			{
				_shopView.Configure(new ShopViewConfig
				{
					controller = this,
					hasSubcategories = this.HasSubcategories,
					isBusinessSubcategory = this.IsBusinessSubcategory,
					isEditingItem = this.IsEditingItem
				});
			}
		}

		public void ReloadData()
		{
			this.ReloadItems();
			this.Refresh();
		}

		/// <summary>
		/// Expects _shopView to be set, because the first call builds the controller from the
		/// view's item collection. The controller is kept until OnViewDismiss.
		/// </summary>
		private void ReloadItems()
		{
			if (_shopItemCollectionViewController == null)
			{
				_shopItemCollectionViewController = new ShopItemCollectionViewController(_shopView.ItemCollectionView, this);
			}

			_shopItemCollectionViewController.ReloadShopItemList(this.ShopItemList);
		}

		/// <summary>
		/// Created on first use with the badging delegate current at that moment, and loaded once
		/// when created.
		/// </summary>
		ShopSubCategoryCollectionViewController SubCategoryCollectionViewController
		{
			get
			{
				if (_subcategoryCollectionViewController == null)
				{
					_subcategoryCollectionViewController = new ShopSubCategoryCollectionViewController(_shopView.SubCategoryCollectionView, this, _badgingDelegate);
					_subcategoryCollectionViewController.ReloadData();
				}

				return _subcategoryCollectionViewController;
			}
		}

		int _selectedCategoryIndex;
		ShopSubCategoryCollectionViewController _subcategoryCollectionViewController;

		/// <summary>
		/// The setter cleans up the old badging delegate and builds a new one from the new
		/// category's subcategories. IsBusinessSubcategory here still uses whatever
		/// SelectedSubCategoryIndex holds at that moment.
		/// </summary>
		int SelectedCategoryIndex
		{
			get { return this._selectedCategoryIndex; }
			set
			{
				this._selectedCategoryIndex = value;

				this._badgingDelegate.Cleanup();
				this._badgingDelegate = this.IsBusinessSubcategory ? new ShopBusinessSubCategoryDelegate(this.SubcategoryList) as IShopBadgingDelegate : new ShopCategoryDelegate(this.SubcategoryList);
				this._badgingDelegate.Setup();
			}
		}

		public int SelectedSubCategoryIndex { get; set; }

		/// <summary>
		/// Order: select the subcategory (which reloads the data), then show the list, then push
		/// the HUD state.
		/// </summary>
		void SetupInitialSelection()
		{
			this.SelectSubcategory(_initialSelectedSubCategoryIndex);

			this.ShowItemList(true);

			SetupHUDState();
		}

		#endregion

		#region IViewEventSubscriber

		public void OnViewShowBegin(UnityEngine.GameObject view)
		{
			this.SetupInitialSelection();

			// While item edit mode is active, records BoardDesignMode as the previous mode instead
			// of enabling it, so the edit stays active.
			if (GameMode.IsActive(typeof(EditableItemEditMode)))
			{
				GameModeManager.Instance.SetPreviousGameMode<BoardDesignMode>();
			}
			else
			{
				GameModeManager.Instance.EnableGameMode<BoardDesignMode>();
			}
			
			Camera.main.LayerCullingShow(BoardGrid.kGridLayerName);
		}

		public void OnViewHideBegin(UnityEngine.GameObject view)
		{
			RemoveHUDState();
			Camera.main.LayerCullingHide(BoardGrid.kGridLayerName);
		}

		/// <summary>
		/// MarkSeenItems runs before ClearSelection because it reads the list for the current
		/// selection. The listeners are removed here to pair with the AddListeners call in
		/// ShowView.
		/// </summary>
		public void OnViewDismiss(UnityEngine.GameObject view)
		{
			ViewPresentationManager.Instance.Remove(this.ShowView);

			if (_shopItemCollectionViewController != null)
			{
				_shopItemCollectionViewController.Cleanup();
				_shopItemCollectionViewController = null;
			}

			if (_subcategoryCollectionViewController != null)
			{
				_subcategoryCollectionViewController.Cleanup();
				_subcategoryCollectionViewController = null;
			}

			this._badgingDelegate.Cleanup();
			this._badgingDelegate = new NullShopBadgingDelegate();

			// Mark the last items as seen
			MarkSeenItems();

			ClearSelection();
			this.RemoveListeners();

			var reusableView = view.GetComponent<ReusableView>();
			reusableView.UnsubscribeToViewEvents(this);

			_shopView = null;
			this.IsPresenting = false;
			// From here on, Instance returns a new controller, and this object is no longer the
			// singleton.
			ShopViewController.Instance = null;

			CoreLoopTrackUtils.LogCore("HUDClicks", "Close", "Market", string.Empty, string.Empty, string.Empty, string.Empty);
		}

		#endregion

		#region Data Binding

		/// <summary>
		/// When the index changes, marks the old items seen and clears the cache. For example,
		/// requesting index 5 in a category with three subcategories selects nothing in the
		/// collection but still reloads the list for (category, 5) and logs the tab.
		/// </summary>
		private void SelectSubcategory(int subCategoryIndex)
		{
			if (this.SelectedSubCategoryIndex != subCategoryIndex)
			{
				//Mark the last items as seen
				this.MarkSeenItems();
				this.ShopItemList = null;
			}

			this.SelectedSubCategoryIndex = subCategoryIndex;

			if (this.SubcategoryList.ContainsIndex(this.SelectedSubCategoryIndex))
			{
				this.SubCategoryCollectionViewController.SelectIndex(this.SelectedSubCategoryIndex);
			}

			this.ReloadData();

			CoreLoopTrackUtils.LogCore(
				"HUDClicks",
				"View",
				"Market",
				"Tab",
				this.SelectedCategoryIndex.ToString(), 
				this.SelectedSubCategoryIndex.ToString(),
				string.Empty);
		}

		private void ClearSelection()
		{
			// Setting the category to 0 also rebuilds the badging delegate.
			this.SelectedCategoryIndex = 0;
			this.SelectedSubCategoryIndex = 0;
		}

		#endregion

		#region Observers

		/// <summary>
		/// Subscribes to static events and registries, which keep this object reachable until
		/// RemoveListeners runs.
		/// </summary>
		void AddListeners()
		{
			BoardStorageManager.OnStorageChanged += OnStorageChanged;
			UserInfo.OnUserInfoChanged += OnUserInfoChanged;
			AppDisplayValueManager.RegisterOnPermitValueChanged(HandlePermitDisplayValueChanged);

			AppCategorySlotList.OnCategorySlotListChanged += HandleCategorySlotListChanged;
			EditableItemEditMode.AddListener(this);
			LocalBoardMode.OnLocalBoardModeDidEnter += HandleOnLocalBoardModeDidEnter;
		}

		void RemoveListeners()
		{
			BoardStorageManager.OnStorageChanged -= OnStorageChanged;

			UserInfo.OnUserInfoChanged -= OnUserInfoChanged;
			AppDisplayValueManager.UnregisterOnPermitValueChanged(HandlePermitDisplayValueChanged);
			AppCategorySlotList.OnCategorySlotListChanged -= HandleCategorySlotListChanged;
			EditableItemEditMode.RemoveListener(this);

			LocalBoardMode.OnLocalBoardModeDidEnter -= HandleOnLocalBoardModeDidEnter;
		}

		/// <summary>
		/// The adjusted flag is ignored; Refresh redraws the view with the new permit count.
		/// </summary>
		void HandlePermitDisplayValueChanged(bool adjusted)
		{
			this.Refresh();
		}

		#region IGameModeListener

		public void WillEnterGameMode()
		{

		}

		/// <summary>
		/// Hides the item list when item edit mode starts; WillLeaveGameMode shows it again.
		/// </summary>
		public void DidEnterGameMode()
		{
			this.ShowItemList(false);
		}

		public void WillReenterGameMode()
		{
		}

		public void DidReenterGameMode()
		{
		}

		public void WillLeaveGameMode()
		{
			this.ShowItemList(true);
		}

		public void DidLeaveGameMode()
		{
		}

		#endregion

		/// <summary>
		/// Entering the local board mode closes the shop.
		/// </summary>
		void HandleOnLocalBoardModeDidEnter()
		{
			if (this.IsShowing)
			{
				this.Dismiss();
			}
		}

		#endregion

		#region IShopSubCategoryCollectionViewControllerDelegate

		public void OnSubCategoryTapped(int subcategoryIndex)
		{
			// Always re-enables board design mode, even for the tapped subcategory that is already
			// selected; the selection changes only for a new index.
			GameModeManager.Instance.EnableGameMode<BoardDesignMode>();

			if(this.SelectedSubCategoryIndex != subcategoryIndex)
			{
				SelectSubcategory(subcategoryIndex);
			}
		}

		#endregion

		#region ShopView Delegates

		public void OnItemTapped(int itemId)
		{
			_selectedItemId = itemId;

			// The affordability check, and any dialog it opens, applies only to categories with
			// relocatable storage. On failure the tap is logged as failed, and the input delegate
			// and seen marking are skipped.
			if (CurrentCategory.storageType == CategorySlotType.CATEGORY_SLOT_STORAGE_TYPE_RELOCATABLE && !this.CanItemBePurchased(itemId, true))
			{
				CoreLoopTrackUtils.LogCore(
				"HUDClicks",
				"Tap",
				"Market",
				"Market Item",
				itemId.ToString(),
				"Failed",
				string.Empty);
				return;
			}

			CoreLoopTrackUtils.LogCore(
				"HUDClicks",
				"Tap",
				"Market",
				"Market Item",
				itemId.ToString(),
				"Success",
				string.Empty);

			this.InputDelegate.OnItemTapped(itemId);
			this.MarkSeenItems();
		}

		/// <summary>
		/// Returns true for items already in storage and false for invalid items. Otherwise it
		/// checks one kind of cost, in priority order: permits for business items, then gems when
		/// FavorCost is above 0, then a valid CurrencyCost, then legacy coins. An item with both a
		/// gem cost and a currency cost is checked only for gems.
		/// </summary>
		bool CanItemBePurchased(int itemId, bool popDialogs)
		{
			if (BoardStorageManager.Instance.HasItem(itemId))
			{
				return true;
			}

			IAppItem itemDetails = Belsavel.Items.ItemFactory.LoadById<IAppItem>(itemId);
			if (!itemDetails.IsValid())
			{
				return false;
			}

			if (itemDetails.IsBusiness)
			{
				//See if enough permits are available.
				if (!PermitManager.Instance.CanBuyItem(itemId, true))
				{
					if (popDialogs)
					{
						// If not, spawn a dialog explaining you need more permits to purchase the item.
						var subCategory = itemDetails.SubCategory;
						var permitCount = PermitManager.Instance.GetPermitOwnedCountForSubCategory(subCategory);
						var permitItem = PermitManager.Instance.GetPermitItemForSubCategory(subCategory);
						var permit = new Permit(permitItem.ItemId, permitCount);

						PermitNeededViewController.Present(new PermitNeededViewController(permit, itemDetails), ViewPresentation.Immediate);
					}
					return false;
				}
			}
			else if (itemDetails.CellBoardItem.FavorCost > 0)
			{
				//See if enough gems are available.
				if (!CurrencyManager.Instance.CheckIfUserCanAfford(itemDetails.CellBoardItem.FavorCost, CurrencyType.Gems))
				{
					if (popDialogs)
					{
						//If not spawn a dialog explaining you need more gems to purchase the item.
						var action = new GameActionHighlightItemInMarket(itemId, true);
						AppUpsellManager.Instance.DisplayGemUpsell(itemDetails.CellBoardItem.FavorCost, itemId, action.Execute);
					}
					return false;
				}
			}
			else if (itemDetails.CellBoardItem.CurrencyCost.IsValid())	// check for new currency cost entry
			{
				var costs = itemDetails.CellBoardItem.CurrencyCost;
				if (!CurrencyManager.Instance.CheckIfUserCanAffordAll(costs))
				{
					if (popDialogs)
					{
						var dialog = new CurrencyNeededViewController(costs);
						CurrencyNeededViewController.Present(dialog, ViewPresentation.Immediate);
					}
					return false;
				}
			}
			else
			{
				// Cost in coins.

				//See if enough coins are available.
				if (!CurrencyManager.Instance.CheckIfUserCanAfford(itemDetails.CellBoardItem.LegacyCurrencyCost, CurrencyType.Coins))
				{
					if (popDialogs)
					{
						//If not spawn a dialog explaining you need more coins to purchase the item.
						AppUpsellManager.Instance.DisplayCoinUpsell(itemDetails.CellBoardItem.LegacyCurrencyCost, HandleCoinPackagePurchase);
					}
					return false;
				}
			}

			return true;
		}

		#region Popup Callbacks

		public void HandleCoinPackagePurchase()
		{
			// Retries the stored tap once and then clears it, so later callbacks do nothing.
			if(_selectedItemId != 0)
			{
				this.OnItemTapped(_selectedItemId);
				_selectedItemId = 0;
			}
		}

		#endregion

		/// <summary>
		/// The item the user has selected to edit, while it is edited.
		/// </summary>
		public IEditableGridItem EditedItem
		{
			get
			{
				GameObject selected = SelectionManager.Instance.SelectedObject;
				// Non-null only while item edit mode is active and the selected object has an
				// IEditableGridItem.
				return GameMode.IsActive(typeof(EditableItemEditMode)) && selected != null ? selected.GetComponent<IEditableGridItem>() : null;
			}
		}

		public void RotateEditedItem()
		{
			// Expects item edit mode with a selected item, since EditedItem is null otherwise.
			EditedItem.RotateEditableItem();
		}

		/// <summary>
		/// The item is let go before it leaves the board.
		/// </summary>
		public void StoreEditedItem()
		{
			// The item is captured before Deselect, because EditedItem reads the current
			// selection.
			IEditableGridItem item = EditedItem;
			SelectionManager.Instance.Deselect();
			item.StoreEditableItem();
		}

		public void SellEditedItem()
		{
			IEditableGridItem item = EditedItem;
			SelectionManager.Instance.Deselect();
			item.SellEditableItem();
		}

		public void OpenPermitInfoDialog()
		{
			PermitInfoViewController.Present(new PermitInfoViewController(), ViewPresentation.Immediate);
		}

		public void OnCloseButtonPressed()
		{
			// Closes the shop and returns to the local board mode.
			this.Dismiss();

			GameModeManager.Instance.EnableGameMode<LocalBoardMode>();
		}

		public void ToggleTooltip(RectTransform view, RectTransform sourceButton, int itemId)
		{
			// Opens a new tooltip when none is showing; otherwise closes the open one, whatever
			// itemId was tapped.
			if (_shopItemTooltipViewController == null || !_shopItemTooltipViewController.IsShowing())
			{
				_shopItemTooltipViewController = new ShopItemTooltipViewController(view, sourceButton, itemId, Direction.Right);
				ShopItemTooltipViewController.Present(_shopItemTooltipViewController);
				return;
			}

			_shopItemTooltipViewController.Dismiss();
			_shopItemTooltipViewController = null;
		}

		#endregion

		#region Events

		void HandleCategorySlotListChanged()
		{
			//We now have an empty category and is no longer valid.
			if(!this.IsEditingItem && this.CurrentCategory == null)
			{
				CoroutineHelper.StartCoroutine(DismissAfterDelay());
			}
		}

		IEnumerator DismissAfterDelay()
		{
			// Waits until the end of the frame before dismissing and switching to the local board
			// mode.
			yield return new WaitForEndOfFrame();

			this.Dismiss();

			GameModeManager.Instance.EnableGameMode<LocalBoardMode>();
		}

		void OnStorageChanged()
		{
			// The cache is always cleared, but the data is reloaded only while a view is open.
			this.ShopItemList = null;
			if (_shopView != null)
			{
				this.ReloadData();
			}
		}

		void OnUserInfoChanged(UserInfo.UserInfoKeyType keyUpdated)
		{
			// Only cash and favor changes reload the items; the view configuration is not
			// refreshed.
			if (keyUpdated == UserInfo.UserInfoKeyType.Cash || keyUpdated == UserInfo.UserInfoKeyType.FavorAmount)
			{
				if (_shopView != null)
				{
					this.ReloadItems();
				}
			}
		}

		#endregion

		#region Helpers

		bool HasSubcategories
		{
			get
			{
				return !this.SubcategoryList.IsEmpty();
			}
		}

		bool IsBusinessSubcategory
		{
			get
			{
				// Depends on both the category and the subcategory index.
				var displayIndex = new AppCategorySlotDisplayIndex(this.SelectedCategoryIndex, this.SelectedSubCategoryIndex);
				return displayIndex.IsBusinessCategory();
			}
		}

		bool HasItems
		{
			get { return this.ShopItemList.Count > 0; }
		}

		void ShowItemList(bool isVisible)
		{
			// Editing an item always hides the list, whatever value is requested.
			if (!IsEditingItem)
			{
				_isShowingItemList = isVisible;
			}
			else
			{
				_isShowingItemList = false;
			}

			if(_shopView != null)
			{
				_shopView.ShowItemList(_isShowingItemList);
			}
		}

		void MarkSeenItems()
		{
			//Don't badge your featured items.
			if (this.SelectedCategoryIndex == kFeaturedCategoryIndex)
			{
				return;
			}

			var items = this.ShopItemList;

			for(var i = 0; i < items.Count; i++)
			{
				var item = items[i];

				if(item.IsUnlocked)
				{
					SeenFlagManager.MarkSeen(item.ItemId.ToString(), SeenFlagType.Item);
				}
			}
		}

		#endregion
	}
}

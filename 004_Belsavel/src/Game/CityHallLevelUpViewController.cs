/*
 * Builds the level-up dialog's list from the item and craft catalogues: the constructor picks
 * those whose required city hall level equals the new level, and the collection view asks for
 * their count and sets up one cell per index. Indices below the item count are items; the rest are
 * crafts, offset by that count. The controller keeps the shown cells by index so a craft tap can
 * anchor its tooltip there, and holds at most one tooltip, dismissed on a new tap or when the
 * dialog goes.
 */
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.Game.Items;
using Belsavel.Items;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// The dialog of a new city hall level ("CityHallLevelUpDialog"): one cell for each item the
	/// level unlocks, then one for each craft it unlocks. Tapping an item's cell closes the dialog
	/// for the market at the item; tapping a craft's cell shows the raw good's tooltip on it.
	/// </summary>
	public class CityHallLevelUpViewController : DialogViewController<CityHallLevelUpViewController>, ICollectionElementCallbackSubscriber, ICollectionViewDataProvider
	{
		private readonly List<AppItem> _items;
		private readonly List<AppCraftMessage> _crafts;
		/// <summary>
		/// Filled by OnSetupElement and emptied by OnCleanupElement, so it holds only the cells
		/// currently set up.
		/// </summary>
		private readonly Dictionary<int, CityHallLevelUpItemView> _cells = new Dictionary<int, CityHallLevelUpItemView>();
		private RawGoodsTooltipViewController _tooltip;

		public CityHallLevelUpViewController(int cityHallLevel) : base("CityHallLevelUpDialog")
		{
			CityHallLevel = cityHallLevel;
			_items = AppItemList.Instance.Items.Where(item => item.RequiredCityHallLevel == cityHallLevel).OrderBy(item => item.ItemId).ToList();
			// With no craft list loaded, the dialog shows items only.
			_crafts = AppCraftList.Instance == null ? new List<AppCraftMessage>() : AppCraftList.Instance.Crafts.Where(craft => craft.requiredCityHallLevel == cityHallLevel).ToList();
		}

		public int CityHallLevel { get; private set; }

		public static void Present(CityHallLevelUpViewController controller, ViewPresentation presentation)
		{
			PresentDialog(controller, presentation);
		}

		public void CloseDialog()
		{
			Dismiss();
		}

		public void OnCellTapped(int index)
		{
			if (index < _items.Count)
			{
				Dismiss();
				new GameActionHighlightItemInMarket(_items[index].ItemId, true).Execute();
				return;
			}
			if (_tooltip != null)
			{
				_tooltip.Dismiss();
			}
			// With 2 items, a tap on index 3 shows the tooltip of the second craft, _crafts[1].
			_tooltip = new RawGoodsTooltipViewController(_cells[index].ItemImageTransform, _crafts[index - _items.Count].BaseCraft.craftId, Direction.West);
			RawGoodsTooltipViewController.Present(_tooltip);
		}

		public override void OnViewDismiss(GameObject view)
		{
			if (_tooltip != null)
			{
				_tooltip.Dismiss();
				_tooltip = null;
			}
			base.OnViewDismiss(view);
		}

		public void OnSetupElement(ICollectionViewElement element)
		{
			var cell = (CityHallLevelUpItemView)element;
			_cells[element.Index] = cell;
			bool isItem = element.Index < _items.Count;
			// A craft's cell shows its product item's art, the craft's name and the product
			// quantity; an item's cell shows a quantity of 1.
			AppItem item = isItem ? _items[element.Index] : ItemFactory.LoadById<AppItem>(_crafts[element.Index - _items.Count].ProductItemId);
			cell.Configure(new CityHallLevelUpItemViewConfig
			{
				controller = this,
				prefabName = item.UIImagePrefabName,
				itemImagePath = item.CellBoardItem.Thumbnail,
				itemName = isItem ? item.Item.Name : _crafts[element.Index - _items.Count].BaseCraft.name,
				itemQuantity = isItem ? 1 : _crafts[element.Index - _items.Count].ProductItemQuantity
			});
		}

		public void OnCleanupElement(ICollectionViewElement element)
		{
			_cells.Remove(element.Index);
			((CityHallLevelUpItemView)element).CleanUp();
		}

		public int GetElementsCount()
		{
			// Two items and three crafts give five cells, items at 0 and 1, crafts at 2 to 4.
			return _items.Count + _crafts.Count;
		}

		public string GetElementName(int index)
		{
			return "CityHallLevelUpItemCell";
		}

		public string GetStandinName(int index)
		{
			return "----------";
		}

		public Size GetElementSize(int index)
		{
			return new Size(180, 220);
		}

		public Size GetElementMinSize(int index)
		{
			return new Size(180, 220);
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

using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Currency;
using Belsavel.Game.Items;
using Belsavel.InputHandling;
using Belsavel.Items;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// An industry building: tapped, it offers its upgrade, which takes the next level's city hall
	/// level and the coins (and any other parts) of its upgrade.
	/// </summary>
	public class IndustryCellBehaviour : MonoBehaviour, ICellBoardItemUpgradeDataSource
	{
		private Cell _cell;

		public int ItemId
		{
			get { return _cell.ItemId; }
		}

		public int UpgradedItemId
		{
			get { return ItemUpgradeManager.Instance.NextLevelItemId(ItemId); }
		}

		/// <summary>
		/// The coins among the parts of the upgrade.
		/// </summary>
		public int UpgradeCost
		{
			get { return (int)new ItemUpgradeModel(ItemId).PartsForUpgrade.Where(part => part.Currency == CurrencyType.Coins).Sum(part => part.QuantityNeeded); }
		}

		/// <summary>
		/// Upgrades the building to its next level, taking the parts; false, taking nothing, when
		/// there is no next level, the city hall is below its level or a part is missing. Missing
		/// parts that are not only currencies (whose shortfall the upgrade dialog shows) open the
		/// need-parts dialog, whose purchase upgrades the building.
		/// </summary>
		public bool UpgradeBuilding()
		{
			IAppItem upgradedItem = ItemFactory.LoadById<IAppItem>(UpgradedItemId);
			ConstructablePartList parts = new ItemUpgradeModel(ItemId).PartsForUpgrade;
			if (!upgradedItem.IsValid() || !upgradedItem.IsUnlocked)
			{
				return false;
			}
			if (!parts.Consume())
			{
				if (!parts.NeedsOnlyCurrency)
				{
					string action = string.Format(AppSharedStrings.UpgradeIndustryHeader, ItemFactory.LoadById<IItem>(ItemId).Name);
					NeedPartsViewController.Present(new NeedPartsViewController(parts, UpgradedItemId, AppBuyAllItemsChangeEventSource.INDUSTRY_UPGRADE, () => UpgradeBuilding(), action, null, _cell.CellId), ViewPresentation.Immediate);
				}
				return false;
			}
			ChangeEventController.Instance.AddChangeEvent(new UpgradeCellChangeEventMessage { cellChangeEventMessage = new CellChangeEventMessage(_cell.CellId), newItemId = UpgradedItemId });
			return _cell.Upgrade(this, null);
		}

		public bool CanUpgrade(Cell cell)
		{
			return ItemFactory.LoadById<ICellBoardItem>(UpgradedItemId).IsValid();
		}

		int ICellBoardItemUpgradeDataSource.UpgradedItemId(Cell cell)
		{
			return UpgradedItemId;
		}

		private void Awake()
		{
			_cell = GetComponent<Cell>();
		}

		private void OnObjectTapEnded(TappableObject tappableObject)
		{
			if (CanUpgrade(_cell))
			{
				UpgradeBuildingViewController.Present(new UpgradeBuildingViewController(this), ViewPresentation.Immediate);
			}
		}
	}
}

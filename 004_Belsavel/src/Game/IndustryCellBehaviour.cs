using System.Linq;
using Belsavel.CellBoard;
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
		/// there is no next level, the city hall is below its level or a part is missing.
		/// </summary>
		public bool UpgradeBuilding()
		{
			IAppItem upgradedItem = ItemFactory.LoadById<IAppItem>(UpgradedItemId);
			if (!upgradedItem.IsValid() || !upgradedItem.IsUnlocked || !new ItemUpgradeModel(ItemId).PartsForUpgrade.Consume())
			{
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

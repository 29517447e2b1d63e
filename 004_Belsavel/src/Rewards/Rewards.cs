using System.Collections.Generic;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.Items;

namespace Belsavel.Rewards
{
	/// <summary>
	/// What every reward shares: it moves the display value under its key by its count. A reward
	/// with no key has no display value.
	/// </summary>
	public abstract class Reward : IReward
	{
		public abstract void Apply();
		public abstract int Count();
		public abstract string DisplayText();
		public abstract string DisplayPrefabName();
		public abstract string DisplayValueKey();

		/// <summary>
		/// The image of the reward, where its prefab is not shown; the same icon unless a reward
		/// says otherwise.
		/// </summary>
		public virtual string DisplaySpriteName()
		{
			return DisplayPrefabName();
		}

		public void RemoveFromDisplayValue()
		{
			DisplayValueManager.AdjustDisplayValue(DisplayValueKey(), -Count());
		}

		public void AddToDisplayValue()
		{
			DisplayValueManager.AdjustDisplayValue(DisplayValueKey(), Count());
		}
	}

	/// <summary>
	/// Coins, added to the user's legacy cash balance.
	/// </summary>
	public class CashReward : Reward
	{
		private readonly int _amount;

		public CashReward(int amount)
		{
			_amount = amount;
		}

		public override void Apply()
		{
			CurrencyManager.Instance.AddCurrency(_amount, CurrencyType.Cash);
		}

		public override int Count()
		{
			return _amount;
		}

		public override string DisplayText()
		{
			return _amount.ToString("n0");
		}

		public override string DisplayPrefabName()
		{
			return "icon_coin";
		}

		public override string DisplayValueKey()
		{
			return DisplayValueManager.kCashKey;
		}
	}

	/// <summary>
	/// An amount of a currency of the catalogue, gained within its cap.
	/// </summary>
	public class CurrencyReward : Reward
	{
		public CurrencyReward(int currencyId, long amount)
		{
			CurrencyId = currencyId;
			Amount = amount;
		}

		public int CurrencyId { get; private set; }

		public long Amount { get; private set; }

		public override void Apply()
		{
			CurrencyManager.Instance.GainCurrency(new GameCurrencyAmount(CurrencyId, Amount));
		}

		public override int Count()
		{
			return (int)Amount;
		}

		public override string DisplayText()
		{
			return string.Format("{0} {1}", Amount, CurrencyManager.Instance.GetCurrency(CurrencyId).Name);
		}

		public override string DisplayPrefabName()
		{
			return CurrencyManager.Instance.GetCurrency(CurrencyId).Thumbnail;
		}

		public override string DisplayValueKey()
		{
			return DisplayValueManager.GetKeyForCurrencyId(CurrencyId);
		}
	}

	/// <summary>
	/// A quantity of an item, put in the user's storage when applied (unless the item is granted
	/// elsewhere); when checking the storage capacity, only what fits is stored.
	/// </summary>
	public class ItemReward : Reward
	{
		private readonly int _quantity;
		private readonly bool _applyItemReward;
		private readonly bool _checkStorageCapacity;

		public ItemReward(int itemId, int quantity, bool applyItemReward, bool checkStorageCapacity)
		{
			ItemId = itemId;
			_quantity = quantity;
			_applyItemReward = applyItemReward;
			_checkStorageCapacity = checkStorageCapacity;
		}

		public int ItemId { get; private set; }

		public override void Apply()
		{
			if (!_applyItemReward)
			{
				return;
			}
			for (int i = 0; i < _quantity && (!_checkStorageCapacity || BoardStorageManager.Instance.HasRoomForItem(ItemId)); i++)
			{
				BoardStorageManager.Instance.StoreBoardItem(ItemId);
			}
		}

		public override int Count()
		{
			return _quantity;
		}

		public override string DisplayText()
		{
			return string.Format("{0} {1}", _quantity, ItemFactory.LoadById<IItem>(ItemId).Name);
		}

		public override string DisplayPrefabName()
		{
			return ItemFactory.LoadById<ICellBoardItem>(ItemId).Thumbnail;
		}

		public override string DisplaySpriteName()
		{
			return ItemFactory.LoadById<ICellBoardItem>(ItemId).Thumbnail;
		}

		public override string DisplayValueKey()
		{
			return string.Empty;
		}

		/// <summary>
		/// Whether the item is a world event's resource.
		/// </summary>
		public bool IsWorldEventReward()
		{
			return ItemFactory.LoadById<ICellBoardItem>(ItemId).Category == ItemCategory.WorldEvent;
		}
	}

	/// <summary>
	/// Mastery stars, added to the user's stars beside those the businesses' orders earn.
	/// </summary>
	public class StarsReward : Reward
	{
		protected int _stars;

		public StarsReward(int stars)
		{
			_stars = stars;
		}

		public override void Apply()
		{
			GameContextModel<ItemSummariesMessage, AppItemSummaries>.Instance.AddRewardedMasteryStars(_stars);
		}

		public override int Count()
		{
			return _stars;
		}

		public override string DisplayText()
		{
			return _stars.ToString();
		}

		public override string DisplayPrefabName()
		{
			return "icon_star";
		}

		public override string DisplayValueKey()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// An item unlocked for the user: it joins the board's unlocked items, once, which the
	/// item's unlock rules read (see AppCriteria).
	/// </summary>
	public class UnlockItemReward : Reward
	{
		protected int _itemId;

		public UnlockItemReward(int itemId)
		{
			_itemId = itemId;
		}

		public override void Apply()
		{
			List<int> unlockedItems = GameContextModel<BoardMessage, AppBoard>.Instance.UserUnlockedItems;
			if (!unlockedItems.Contains(_itemId))
			{
				unlockedItems.Add(_itemId);
			}
		}

		public override int Count()
		{
			return 1;
		}

		public override string DisplayText()
		{
			return ItemFactory.LoadById<IItem>(_itemId).Name;
		}

		public override string DisplayPrefabName()
		{
			return ItemFactory.LoadById<ICellBoardItem>(_itemId).Thumbnail;
		}

		public override string DisplayValueKey()
		{
			return string.Empty;
		}
	}
}

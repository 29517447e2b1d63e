using System;
using Belsavel.CellBoard;
using Belsavel.Events;
using Belsavel.Game.Items;
using Belsavel.InputHandling;
using Belsavel.Items;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// A cell of this game: it knows whether it is a road and whether it reaches one. A tap on the
	/// building selects it (the selection then runs what its behaviours do for a selected cell).
	/// </summary>
	public class AppCell : Cell
	{
		public static event Action<AppCell> CellConnectivityChanged = delegate { };

		public AppCellMessage AppCellInfo
		{
			get { return (AppCellMessage)CellInfo; }
		}

		public bool IsRoad
		{
			get { return ItemFactory.LoadById<IAppItem>(ItemId).IsRoad; }
		}

		/// <summary>
		/// A road with roads on all four sides.
		/// </summary>
		public bool IsFourWayJunctionRoad
		{
			get
			{
				if (!IsRoad)
				{
					return false;
				}
				foreach (Vector3 side in new[] { Vector3.forward, -Vector3.forward, -Vector3.right, Vector3.right })
				{
					AppCell neighbour = BoardManager.Instance.GetCellAtPosition(transform.position + side) as AppCell;
					if (neighbour == null || !neighbour.IsRoad)
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Whether the road network reaches the cell; a change is announced.
		/// </summary>
		public bool IsRoadConnected
		{
			get { return AppCellInfo.isConnectedToRoad; }
			set
			{
				if (AppCellInfo.isConnectedToRoad != value)
				{
					AppCellInfo.isConnectedToRoad = value;
					CellConnectivityChanged(this);
				}
			}
		}

		private void OnObjectTapEnded(TappableObject tappableObject)
		{
			if (tappableObject.gameObject == gameObject)
			{
				SelectionManager.Instance.SelectObject(gameObject);
			}
		}

		/// <summary>
		/// Roads lie on the roads layer, where cars look for them.
		/// </summary>
		public override string CellItemLayer()
		{
			return IsRoad ? Vehicle.kRoadLayerName : base.CellItemLayer();
		}

		/// <summary>
		/// While building, a cell shows the construction site art for its size, e.g.
		/// "construction_2x2".
		/// </summary>
		public override string DefaultBuildingStatePrefabName(int itemId)
		{
			var size = ItemFactory.LoadById<ICellBoardItem>(itemId).Size;
			return string.Format("construction_{0}x{1}", size.x, size.y);
		}
	}

	/// <summary>
	/// The user's board with the game's cells.
	/// </summary>
	public class AppBoard : Board<AppCellMessage, AppBoard>
	{
	}

	/// <summary>
	/// The user's items on their other boards ("ItemSummaries"), and the totals the city hall
	/// counts over this board's cells and the items on the other boards.
	/// </summary>
	public class AppItemSummaries : Belsavel.Core.GameContextModel<ItemSummariesMessage, AppItemSummaries>, IPopulationMasteryStarDatasource
	{
		/// <summary>
		/// Raised when a business earns mastery stars; quest tasks hear of the stars gained.
		/// </summary>
		public static event Action OnMasteryStarsChanged = delegate { };

		/// <summary>
		/// Raised when a cell comes onto the board, leaves it or is upgraded, which may change the
		/// population.
		/// </summary>
		public static event Action OnPopulationChanged = delegate { };

		private static readonly PopulationListener _populationListener = new PopulationListener();

		static AppItemSummaries()
		{
			BusinessModel.OnBusinessMasteryStarsIncreased += (starsGained, cell) => HandleMasteryStarsGained(starsGained);
			_populationListener.AttachToEvents();
		}

		private static void HandleMasteryStarsGained(int starsGained)
		{
			OnMasteryStarsChanged();
			EventManager.BroadcastEvent(new GainMasteryStarEvent(starsGained));
			EventManager.BroadcastEvent(HaveMasteryStarEvent.GetSharedEvent());
		}

		/// <summary>
		/// Adds the mastery stars a reward gives; they count in the total as the businesses' do.
		/// </summary>
		public void AddRewardedMasteryStars(int stars)
		{
			Data.rewardedMasteryStars += stars;
			HandleMasteryStarsGained(stars);
		}

		public float PopulationProgress()
		{
			return Progress(Population.TotalValue, level => level.requiredPopulation);
		}

		public float MasteryStarProgress()
		{
			return Progress(MasteryStars.TotalValue, level => level.requiredMasteryStars);
		}

		/// <summary>
		/// The value over the next city hall level's requirement; 1 at the top level or when
		/// nothing is required.
		/// </summary>
		private static float Progress(int value, Func<CityHallLevelMessage, int> required)
		{
			CityHallLevelMessage next = CityHallLevelList.Instance.LoadLevelInfoById(AppUserInfo.Instance.CityHallLevel + 1);
			int requiredValue = next == null ? 0 : required(next);
			return requiredValue <= 0 ? 1f : Mathf.Min(1f, (float)value / requiredValue);
		}

		private class PopulationListener : IEventListener<ItemAddedOrRemovedFromBoardEvent>, IEventListener<UpgradeItemEvent>
		{
			public void OnEventReceived(ItemAddedOrRemovedFromBoardEvent eventReceived)
			{
				OnPopulationChanged();
			}

			public void OnEventReceived(UpgradeItemEvent eventReceived)
			{
				OnPopulationChanged();
			}

			public void AttachToEvents()
			{
				EventManager.AttachListener<ItemAddedOrRemovedFromBoardEvent>(this);
				EventManager.AttachListener<UpgradeItemEvent>(this);
			}

			public void DetachFromEvents()
			{
				EventManager.DetachListener<ItemAddedOrRemovedFromBoardEvent>(this);
				EventManager.DetachListener<UpgradeItemEvent>(this);
			}
		}

		public System.Collections.Generic.IDictionary<int, int> OtherBoardsItemCount
		{
			get { return Data.otherBoardsItemCount == null ? null : Data.otherBoardsItemCount.data; }
		}

		/// <summary>
		/// The businesses' mastery levels plus the items' bonus stars; the total adds the stars
		/// rewards gave.
		/// </summary>
		public ItemSummary MasteryStars
		{
			get
			{
				ItemSummary stars = Summarize((cell, item) => cell.GetMasteryLevel() + item.BonusMasteryStars, item => item.BonusMasteryStars);
				return new ItemSummary(stars.TotalValue + Data.rewardedMasteryStars, stars.CurrentBoardValue);
			}
		}

		public ItemSummary Population
		{
			get { return Summarize((cell, item) => item.Population, item => item.Population); }
		}

		public ItemSummary BusinessContainerRevenueAmount
		{
			get { return Summarize((cell, item) => item.ContainerRevenueAmount, item => item.ContainerRevenueAmount); }
		}

		/// <summary>
		/// The tiles covered by this board's mastered businesses.
		/// </summary>
		public ItemSummary MasteredBusinessesTileCount
		{
			get { return Summarize((cell, item) => cell.IsMastered() ? item.Size.x * item.Size.y : 0, item => 0); }
		}

		private ItemSummary Summarize(Func<AppCellMessage, AppItem, int> cellValue, Func<AppItem, int> otherBoardsItemValue)
		{
			int total = 0;
			foreach (AppCellMessage cell in AppBoard.Instance.Cells)
			{
				total += cellValue(cell, ItemFactory.LoadById<AppItem>(cell.BaseCell.itemId));
			}
			int currentBoardValue = total;
			foreach (var itemCount in OtherBoardsItemCount ?? new System.Collections.Generic.Dictionary<int, int>())
			{
				total += itemCount.Value * otherBoardsItemValue(ItemFactory.LoadById<AppItem>(itemCount.Key));
			}
			return new ItemSummary(total, currentBoardValue);
		}
	}

	/// <summary>
	/// A count over all the user's boards, and over this board alone.
	/// </summary>
	public class ItemSummary
	{
		public ItemSummary(int totalValue, int currentBoardValue)
		{
			TotalValue = totalValue;
			CurrentBoardValue = currentBoardValue;
		}

		public int TotalValue { get; private set; }

		public int CurrentBoardValue { get; private set; }
	}
}

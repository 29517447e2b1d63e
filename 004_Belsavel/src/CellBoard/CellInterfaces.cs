using System;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// What a cell asks of the board it stands on.
	/// </summary>
	public interface ICellDataSource
	{
		bool ShouldCellsClampOnModel { get; }
		bool IsCellInsideModelBoundaries(Cell cell);
		Vector3 GetCellPositionInModelSpace(Cell cell);
		bool IsCellPlacementValid(Cell cell);
		Cell[] GetCellsAdjacentToCell(Cell cell);
		Vector3[] GetFreePositionsAdjacentToCell(Cell cell, int layer = 0);
		Vector3[] GetPositionsOccupiedByCell(Cell cell);
		Vector3[] GetPositionsOccupiedByCellModel(Cell cell);
		Vector3? GetNearestFreePositionFromCell(Cell cell);
		float GetCellDistanceToCenter(Cell cell);
		bool IsAlreadyPurchasedCell(Cell cell);
	}

	/// <summary>
	/// What a cell tells the board it stands on.
	/// </summary>
	public interface ICellListener
	{
		void CellWillMoveToPosition(Cell cell, TransformData fromTransform, TransformData toTransform);
		void CellDidMoveToPosition(Cell cell, TransformData fromTransform, TransformData toTransform);
		bool StoreCell(Cell cell);
		bool SellCell(Cell cell);
		bool SellCellFromStorage(Cell cell);
		bool AddCell(Cell cell);
		void RemoveCell(Cell cell);
	}

	/// <summary>
	/// Something the user places, moves, rotates, stores or sells in an edit mode.
	/// </summary>
	public interface IEditableGridItem : IGridObject
	{
		int ItemId { get; }
		Transform ObjectTransform { get; }
		bool CanRotateEditableItem();
		void RotateEditableItem();
		bool CanStoreEditableItem();
		bool StoreEditableItem();
		bool CanSellEditableItem();
		void SellEditableItem();
		bool CanSellItemFromStorage();
		void SellItemFromStorage();
		void RemoveItem();
		bool IsItemRemoved();
		bool IsPlacedInWorld();
		bool AddItem();
		bool IsItemPlacementValid();
	}

	/// <summary>
	/// Recommends where a new item goes on the board.
	/// </summary>
	public interface IBoardPositionFinder
	{
		TransformData? GetRecommendedPointForNewItem(Cell cell, BoardManager boardManager);
	}

	public interface ICellBuildingModel
	{
		string BuildingItemName { get; }
		string BuildingItemImageName { get; }
		long MatureTime { get; }
		long BuildStartTime { get; }
		long TimeLeft { get; }
		long Maturity { get; }
		long TimeElapsed { get; }
		int FertilizeCost { get; }
		int FertilizeCurrencyMissing { get; }
		bool IsBuilding { get; }
		bool FertilizeBuilding();
	}

	public interface ICellBoardUtils
	{
		System.Collections.Generic.Dictionary<int, int> GetOnAndOffBoardItemCounts();
		System.Collections.Generic.Dictionary<int, int> GetOnBoardItemCounts();
		System.Collections.Generic.Dictionary<int, int> GetOffBoardItemCounts();
	}

	/// <summary>
	/// Marks a serialized field that the inspector may not change while the game runs.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class DisableInspectorOnPlayAttribute : Attribute
	{
	}

	/// <summary>
	/// Points at the transform that things anchored to a cell (tooltips, arrows) follow.
	/// </summary>
	public class TransformHolder : MonoBehaviour
	{
		public Transform transformRef;
	}
}

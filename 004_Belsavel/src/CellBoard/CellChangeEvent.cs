using Belsavel.Core.ChangeEvents;
using UnityEngine;

namespace Belsavel.Core.ChangeEvents
{
	public interface IChangeEventWrapper<T>
	{
		void SetChangeEvent(T changeEvent);
	}
}

namespace Belsavel.Loot
{
	/// <summary>
	/// A change that may drop loot at a place on the board.
	/// </summary>
	public interface ILootDropChangeEvent
	{
		string LootHashPrefix();
		string EventName();
		Vector3 DropPosition();
	}

	/// <summary>
	/// A change whose loot depends on the items it involves.
	/// </summary>
	public interface IItemIdLootConditionChangeEvent
	{
		int ItemId { get; }
		int SecondaryItemId { get; }
	}
}

namespace Belsavel.CellBoard
{
	/// <summary>
	/// A change event on one cell: it serializes as its message and drops loot at the cell.
	/// </summary>
	public class CellChangeEvent : IChangeEventWrapper<ICellChangeEvent>
	{
		private ICellChangeEvent _message;

		public void SetChangeEvent(ICellChangeEvent changeEvent)
		{
			_message = changeEvent;
		}

		public byte[] Serialize()
		{
			return _message.Serialize();
		}

		public void Deserialize(byte[] message)
		{
			_message.Deserialize(message);
		}

		public string GetSerializationKey()
		{
			return _message.GetSerializationKey();
		}

		private ulong CellId
		{
			get { return _message.CellChangeEventMessage.cellId; }
		}

		public string LootHashPrefix()
		{
			return CellId.ToString();
		}

		/// <summary>
		/// Where the cell stands, or the origin when it is not on the board.
		/// </summary>
		public Vector3 DropPosition()
		{
			Cell cell = Cell.GetCellWithCellId(CellId);
			return cell != null ? cell.transform.position : Vector3.zero;
		}

		/// <summary>
		/// The item the cell holds on the board.
		/// </summary>
		public int SecondaryItemId
		{
			get
			{
				ICellMessage cell = SharedBoard.Instance.GetCellById(CellId);
				return cell == null ? 0 : cell.BaseCell.itemId;
			}
		}
	}
}

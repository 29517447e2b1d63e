/*
 * Wraps an upgrade message as a change event that can be serialized and can drop loot.
 * SetChangeEvent must run before any other member, since both fields stay null until it stores the
 * message and builds the inner cell event from that same message.
 */
using Belsavel.Core;
using UnityEngine;
using Belsavel.Core.ChangeEvents;
using Belsavel.Loot;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// 'Upgrade' type of a CellChangeEvent.
	/// </summary>
	public class UpgradeCellChangeEvent : IChangeEvent, ISerializableByteArray, IItemIdLootConditionChangeEvent, ILootDropChangeEvent, IChangeEventWrapper<UpgradeCellChangeEventMessage> {
		/// <summary>
		/// Holds the upgrade-specific message; only ChangeEventMessage, ItemId and EventName read it
		/// directly, everything else goes through the wrapped cell event.
		/// </summary>
		private UpgradeCellChangeEventMessage _upgradeCellChangeEventMessage;
		
		private CellChangeEvent _cellChangeEvent;
		
		public UpgradeCellChangeEvent () { }
		
		public ChangeEventMessage ChangeEventMessage {
			get {
				return _upgradeCellChangeEventMessage.ChangeEventMessage;
			}
		}

		public void SetChangeEvent (UpgradeCellChangeEventMessage changeEventMessage)
		{
			_upgradeCellChangeEventMessage = changeEventMessage;
			
			// A new inner event is built on every call, so calling SetChangeEvent again replaces
			// the earlier serialization and loot state rather than updating it.
			_cellChangeEvent = new CellChangeEvent ();
			_cellChangeEvent.SetChangeEvent (changeEventMessage);
		}
		
		// ISerializableByteArray
		
		public byte[] Serialize ()
		{
			return _cellChangeEvent.Serialize ();
		}

		public void Deserialize (byte[] message)
		{
			_cellChangeEvent.Deserialize (message);
		}

		public string GetSerializationKey ()
		{
			return _cellChangeEvent.GetSerializationKey ();
		}
		
		// ILootDropChangeEvent
		
		public string LootHashPrefix ()
		{
			return _cellChangeEvent.LootHashPrefix ();
		}

		public string EventName ()
		{
			// This uses the message's runtime type, so a subclassed message reports the subclass
			// name.
			return _upgradeCellChangeEventMessage.GetType ().Name;
		}

		public Vector3 DropPosition ()
		{
			return _cellChangeEvent.DropPosition ();
		}
		
		// IItemIdLootConditionChangeEvent
		
		public int ItemId { 
			get {
				// This reports the upgrade's new item id, while SecondaryItemId still comes from
				// the inner cell event.
				return _upgradeCellChangeEventMessage.newItemId;
			}	
		}
		public int SecondaryItemId {
			get {
				return _cellChangeEvent.SecondaryItemId;
			}
		}
	}
}

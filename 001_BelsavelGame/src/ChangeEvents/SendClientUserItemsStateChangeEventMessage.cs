/*
 * Sends the client's count for each user item as an int-to-int map. The key is the item id from
 * the source dictionary, and the value is that item's count field.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
	[Serializable]
	[ProtoContract]
	public class SendClientUserItemsStateChangeEventMessage : Belsavel.Core.Protobuf.ProtobufMessage, IChangeEvent
	{
		[ProtoMember(1, Name="changeEventMessage", IsRequired = true)]
		public ChangeEventMessage ChangeEventMessage
        {
            get;
            set;
        }
		
		[ProtoMember(2)]
		public IntToIntDictionaryMessage userItemsClientStateMessage;
		
		/// <summary>
		/// This leaves both ChangeEventMessage and the state map null.
		/// </summary>
		public SendClientUserItemsStateChangeEventMessage() : base()
		{
		}
		
		public SendClientUserItemsStateChangeEventMessage(Dictionary<int, Belsavel.CellBoard.UserItemMessage> userItems) : this()
		{
            ChangeEventMessage = new ChangeEventMessage();
			userItemsClientStateMessage = new IntToIntDictionaryMessage();
			
			// Keys come from a Dictionary, so each item id is added once. A null userItems would
			// throw here.
			foreach(var pair in userItems)
			{
				userItemsClientStateMessage.data.Add(pair.Key, pair.Value.count);
			}
		}
	}
}

/*
 * Protobuf contract for one first-time-user order: the items the player must hand in and the items
 * granted in return. Each list is reached through a getter that swaps a null field for a stored
 * empty list, so repeated reads return the same list.
 */
using System;
using System.Collections.Generic;
using Belsavel.Core.Protobuf;
using Belsavel.Items;
using ProtoBuf;

namespace Belsavel.Game
{
	[Serializable]
	[ProtoContract]
	public class AppFirstTimeUserOrderMessage: ProtobufMessage
	{
		[ProtoMember( 1, Name = "itemRequirements" )]
		public List<ItemQuantityMessage> _itemRequirements;

		[ProtoMember( 2, Name = "itemRewards" )]
		public List<ItemQuantityMessage> _itemRewards;

		#region Public API

		public List<ItemQuantityMessage> ItemRequirements
		{
			get
			{
				if ( _itemRequirements == null )
				{
					_itemRequirements = new List<ItemQuantityMessage>();
				}

				return _itemRequirements;
			}
		}

		public List<ItemQuantityMessage> ItemRewards
		{
			get
			{
				if ( _itemRewards == null )
				{
					_itemRewards = new List<ItemQuantityMessage>();
				}

				return _itemRewards;
			}
		}

		#endregion
	}
}

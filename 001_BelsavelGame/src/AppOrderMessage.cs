/*
 * Protobuf contract that wraps a shared order with an industry subcategory, a difficulty and two
 * component messages, one recording whether the order came from a discard and one carrying its
 * item rewards.
 */
using System;
using System.Collections.Generic;
using Belsavel.Core.Protobuf;
using Belsavel.OrderBoard;
using Belsavel.Items;
using ProtoBuf;

namespace Belsavel.Game
{
	[Serializable]
	[ProtoContract]
	public class AppOrderMessage: ProtobufMessage
	{
		[ProtoMember( 1 )]
		public OrderMessage baseOrder;
		
		[ProtoMember( 2 )]
		public int industrySubCategory;
		
		[ProtoMember( 3 )]
		public int difficulty;

		[ProtoMember( 4 )]
		public OrderDiscardComponentMessage orderDiscardComponentMessage;

		[ProtoMember( 5 )]
		public OrderItemRewardsComponentMessage orderItemRewardsComponentMessage;

		#region Constructors

		/// <summary>
		/// Leaves every field at its default, so both component messages stay null until assigned
		/// or deserialized.
		/// </summary>
		public AppOrderMessage()
			: base()
		{
		}

        public AppOrderMessage( OrderMessage baseOrder,
                                int industrySubcategory,
                                int difficulty,
                                bool fromDiscard,
                                List<ItemQuantityMessage> itemRewards )
			: base()
		{
			this.baseOrder = baseOrder;
			this.industrySubCategory = industrySubcategory;
			this.difficulty = difficulty;

			// Wraps the discard flag and the reward list in new component messages.
			this.orderDiscardComponentMessage = new OrderDiscardComponentMessage( fromDiscard );
            this.orderItemRewardsComponentMessage = new OrderItemRewardsComponentMessage( itemRewards );
		}

		#endregion
	}
}

/*
 * Protobuf change event asking for a testing action, named by one of the kActionType constants,
 * with counts of permits, mastery stars and expansions to apply.
 */
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;
using System;
using ProtoBuf;

namespace Belsavel.Game.ChangeEvents
{
	[Serializable]
	[ProtoContract]
	public class AppTestingActionsChangeEventMessage : ProtobufMessage, IChangeEvent
	{
		/// <summary>
		/// Expected values for actionType; only the string itself is serialized, so callers must
		/// pass one of these exactly.
		/// </summary>
		public const string kActionTypeUnlockAllExpansions = "unlockExpansions";
		public const string kActionTypeGrantPermits = "grantPermits";
		public const string kActionTypeGrantMasteryStars = "grantMasteryStars";
		public const string kActionTypeCreateStressTestingBoard = "createStressTestingBoard";

		#region Constructors

		/// <summary>
		/// Both constructors create a ChangeEventMessage, so a freshly built event never carries a
		/// null required member.
		/// </summary>
		public AppTestingActionsChangeEventMessage()
			: base()
		{
			ChangeEventMessage = new ChangeEventMessage();
		}

		public AppTestingActionsChangeEventMessage( string actionType, int numPermits, int numMasteryStars, int numExpansions )
			: base()
		{
			ChangeEventMessage = new ChangeEventMessage();
			this.actionType = actionType;
			this.numberOfPermitsToGrant = numPermits;
			this.numberOfMasteryStarsToGrant = numMasteryStars;
			this.numberOfExpansionsToFill = numExpansions;
		}

		#endregion

		#region IChangeEvent API

		/// <summary>
		/// IsRequired marks this member as required in the contract, unlike the optional action
		/// fields below.
		/// </summary>
		[ProtoMember( 1, Name = "changeEventMessage", IsRequired = true )]
		public ChangeEventMessage ChangeEventMessage { get; set; }

		#endregion

		[ProtoMember( 2 )]
		public string actionType;

		[ProtoMember( 3 )]
		public int numberOfPermitsToGrant;

		[ProtoMember( 4 )]
		public int numberOfMasteryStarsToGrant;

		[ProtoMember( 5 )]
		public int numberOfExpansionsToFill;
	}
}

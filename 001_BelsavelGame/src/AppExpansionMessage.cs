/*
 * Protobuf contract for an expansion that wraps a shared ExpansionMessage and adds game-specific
 * unlock requirements, foliage and preview prefab names, aspirational rewards and expansion items.
 * The wrapped expansion is exposed through the IExpansionMessage property, and the reward list
 * through a getter that never returns null.
 */
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using System.Collections.Generic;
using ProtoBuf;

namespace Belsavel.Game
{
	[ProtoContract]
	public class AppExpansionMessage : ProtobufMessage, IExpansionMessage
	{
		[ProtoMember( 1, Name = "baseExpansion" )]
		public ExpansionMessage _baseExpansion;

		[ProtoMember( 2 )]
		public int[] requiredExpansionIds;

		[ProtoMember( 3 )]
		public int requiredPopulation;

		[ProtoMember( 4 )]
		public int requiredCityHallLevel;

		[ProtoMember( 5 )]
		public string overlayFoliagePrefabName;

		[ProtoMember( 6 )]
		public string overlayFoliageAnimatedPrefabName;

		[ProtoMember( 7, Name = "aspirationalRewards" )]
		public List<AppExpansionAspirationalItemMessage> _aspirationalRewards;

		[ProtoMember( 8 )]
		public string expansionPreviewPrefabName;

		[ProtoMember( 9 )]
		public List<Belsavel.Items.ItemQuantityMessage> expansionItems;

		#region Public API

		/// <summary>
		/// Creates and stores an empty list on first read when none was deserialized, so callers
		/// can add rewards without a null check and later reads see them.
		/// </summary>
		public List<AppExpansionAspirationalItemMessage> AspirationalRewards
		{
			get
			{
				if ( _aspirationalRewards == null )
				{
					_aspirationalRewards = new List<AppExpansionAspirationalItemMessage>();
				}

				return _aspirationalRewards;
			}
		}

		#endregion

		#region IExpansionMessage API

		public ExpansionMessage BaseExpansion
		{
			get
			{
				return _baseExpansion;
			}
		}

		#endregion
	}
}

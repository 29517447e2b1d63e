/*
 * Pairs a source item id with a string key. Field 1 is given the explicit name sourceItemId.
 */
using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
	[Serializable]
	[ProtoContract]
	public class SourceInfoMessage : Belsavel.Core.Protobuf.ProtobufMessage
	{
		
		[ProtoMember(1, Name="sourceItemId")]
		public int sourceItemId;
		
		[ProtoMember(2)]
		public string sourceStringKey;
		
		public SourceInfoMessage() : base()
		{
		}
	}
}

/*
 * Protobuf contract that wraps the shared UserInfoMessage, exposed through IUserInfoMessage, and
 * adds a last fast simulation time and the player's global city hall info. UserInfo returns the
 * wrapped field as is, so it is null if never set.
 */
using System;
using Belsavel.Core.GameContext;
using Belsavel.Core.Protobuf;
using UnityEngine;
using ProtoBuf;

namespace Belsavel.Game
{
	[Serializable]
	[ProtoContract]
	public class AppUserInfoMessage: ProtobufMessage, IUserInfoMessage
	{
		#region IUserInfoMessage API

		[ProtoMember(1, Name = "baseUserInfoMessage")]
		public UserInfoMessage _baseUserInfoMessage;

		public UserInfoMessage UserInfo
		{
			get
			{
				return _baseUserInfoMessage;
			}
		}

		#endregion
		
		[ProtoMember( 2 )]
		public long lastFastSimulationTime;
		
		[ProtoMember( 3 )]
		[SerializeField]
		public UserGlobalCityHallInfoMessage userGlobalCityHallInfo;
	}
}

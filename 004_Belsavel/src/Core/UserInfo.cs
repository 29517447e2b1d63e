using System;
using Belsavel.Core.GameContext;

namespace Belsavel.Core
{
	/// <summary>
	/// The user's info: level and the legacy coin (cash) and gem (favor) balances. A change made
	/// here is announced with the key changed.
	/// </summary>
	public class UserInfo : GameContextModel<IUserInfoMessage, UserInfo>
	{
		public enum UserInfoKeyType
		{
			Level,
			Cash,
			FavorAmount
		}

		public static event Action<UserInfoKeyType> OnUserInfoChanged = delegate { };

		public int Level
		{
			get { return Data.UserInfo.level; }
			set
			{
				Data.UserInfo.level = value;
				OnUserInfoChanged(UserInfoKeyType.Level);
			}
		}

		public int Cash
		{
			get { return Data.UserInfo.cash; }
			set
			{
				Data.UserInfo.cash = value;
				OnUserInfoChanged(UserInfoKeyType.Cash);
			}
		}

		public int FavorAmount
		{
			get { return Data.UserInfo.favor; }
			set
			{
				Data.UserInfo.favor = value;
				OnUserInfoChanged(UserInfoKeyType.FavorAmount);
			}
		}
	}
}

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

		public long Id
		{
			get { return Data.UserInfo.id; }
		}

		/// <summary>
		/// When the user last bought from the store (Unix seconds); 0 if never.
		/// </summary>
		public int LastPurchaseTime
		{
			get { return Data.UserInfo.lastPurchaseTime; }
		}

		/// <summary>
		/// A payer has bought from the store.
		/// </summary>
		public bool IsPayer
		{
			get { return LastPurchaseTime > 0; }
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

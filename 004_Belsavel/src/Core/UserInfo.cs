using Belsavel.Core.GameContext;

namespace Belsavel.Core
{
	/// <summary>
	/// The user's info: level and the legacy coin (cash) and gem (favor) balances.
	/// </summary>
	public class UserInfo : GameContextModel<IUserInfoMessage, UserInfo>
	{
		public int Level
		{
			get { return Data.UserInfo.level; }
			set { Data.UserInfo.level = value; }
		}

		public int Cash
		{
			get { return Data.UserInfo.cash; }
			set { Data.UserInfo.cash = value; }
		}

		public int FavorAmount
		{
			get { return Data.UserInfo.favor; }
			set { Data.UserInfo.favor = value; }
		}
	}
}

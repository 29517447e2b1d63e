namespace Belsavel.Core.SocialSignOn
{
	/// <summary>
	/// The user's accounts on social networks, as linked to the game's account by signing on
	/// through the game's server.
	/// </summary>
	public class SocialSignOnManager : Singleton<SocialSignOnManager>
	{
		/// <summary>
		/// The user's id on the network, or null when no account of it is linked. The game's server
		/// links none here (no social sign-on with it is made), so this is null.
		/// </summary>
		public string GetSocialId(string networkName)
		{
			return null;
		}
	}
}

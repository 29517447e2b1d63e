using UnityEngine;

namespace Belsavel.Core.Initialization
{
	/// <summary>
	/// The build's settings, as the start scene holds them: the environment it runs against, the
	/// game server's name and domain, and the version of the content it ships with.
	/// </summary>
	public class AppConfig : Singleton<AppConfig>
	{
		public BuildEnvironment Environment { get; set; }

		public string GameServerName { get; set; }

		public string Domain { get; set; }

		public string ContentVersion { get; set; }
	}
}

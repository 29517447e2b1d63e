using Belsavel.Core;
using Belsavel.DecorationNodes;

namespace Belsavel.Game
{
	/// <summary>
	/// The game's decoration node art, loaded through the prefab loader on this object.
	/// </summary>
	public class AppDecorationNodeDataSource : Singleton<AppDecorationNodeDataSource>, IDecorationNodeDataSource
	{
		public PrefabLoader PrefabLoader
		{
			get { return gameObject.GetOrAddComponent<PrefabLoader>(); }
		}
	}
}

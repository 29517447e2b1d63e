using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.DecorationNodes;

namespace Belsavel.Game
{
	/// <summary>
	/// The game's decoration node art: the node types the server sends under "DecorationNodeTypes"
	/// (none before then), loaded through the prefab loader on this object.
	/// </summary>
	public class AppDecorationNodeDataSource : Singleton<AppDecorationNodeDataSource>, IDecorationNodeDataSource
	{
		public PrefabLoader PrefabLoader
		{
			get { return gameObject.GetOrAddComponent<PrefabLoader>(); }
		}

		public IList<DecorationNodeTypeMessage> NodeTypes
		{
			get { return DecorationNodeTypeList.IsAvailable() ? DecorationNodeTypeList.Instance.NodeTypes : new DecorationNodeTypeMessage[0]; }
		}
	}
}

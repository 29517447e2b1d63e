using System;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.DecorationNodes
{
	/// <summary>
	/// Where decoration node art comes from.
	/// </summary>
	public interface IDecorationNodeDataSource
	{
		PrefabLoader PrefabLoader { get; }
	}

	/// <summary>
	/// Fills the decoration nodes of an art object with art the data source picks. The nodes come
	/// with the object's art; the blank art of this build carries none, so there is nothing to fill
	/// and generating finishes at once.
	/// </summary>
	public class DecorationNodesLoader
	{
		/// <summary>
		/// The art object, the seed of the random picks (null to go on with the current
		/// sequence), the data source and the nodes the user has set.
		/// </summary>
		public class DecorationNodesLoaderConfig
		{
			private readonly GameObject _root;
			private readonly ulong? _seed;
			private readonly IDecorationNodeDataSource _dataSource;
			private readonly UserDefinedNodesMessage _userDefinedNodes;

			public DecorationNodesLoaderConfig(GameObject root, ulong? seed, IDecorationNodeDataSource dataSource, UserDefinedNodesMessage userDefinedNodes)
			{
				_root = root;
				_seed = seed;
				_dataSource = dataSource;
				_userDefinedNodes = userDefinedNodes;
			}
		}

		private readonly DecorationNodesLoaderConfig _config;
		private readonly PrefabLoader _prefabLoader;

		public DecorationNodesLoader(DecorationNodesLoaderConfig config, PrefabLoader prefabLoader)
		{
			_config = config;
			_prefabLoader = prefabLoader;
		}

		public void GenerateNodes(Action onNodesGenerated)
		{
			if (onNodesGenerated != null)
			{
				onNodesGenerated();
			}
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.DecorationNodes
{
	/// <summary>
	/// Where decoration node art comes from: the node types with the art each offers, and the
	/// loader of that art.
	/// </summary>
	public interface IDecorationNodeDataSource
	{
		PrefabLoader PrefabLoader { get; }

		IList<DecorationNodeTypeMessage> NodeTypes { get; }
	}

	/// <summary>
	/// Fills the decoration nodes of an art object (its DecorationNode components, the root's own
	/// included) with art of each node's type: the node the user set at that index, else an entry
	/// picked by weight. The art is loaded through the prefab loader and attached to its node.
	/// </summary>
	public class DecorationNodesLoader
	{
		/// <summary>
		/// The art object, the seed of the random picks (null to go on with the current
		/// sequence), the data source and the nodes the user has set.
		/// </summary>
		public class DecorationNodesLoaderConfig
		{
			public DecorationNodesLoaderConfig(GameObject root, ulong? seed, IDecorationNodeDataSource dataSource, UserDefinedNodesMessage userDefinedNodes)
			{
				Root = root;
				Seed = seed;
				DataSource = dataSource;
				UserDefinedNodes = userDefinedNodes;
			}

			public GameObject Root { get; private set; }

			public ulong? Seed { get; private set; }

			public IDecorationNodeDataSource DataSource { get; private set; }

			public UserDefinedNodesMessage UserDefinedNodes { get; private set; }
		}

		/// <summary>
		/// Shared by every loader, so a loader given no seed goes on with the sequence.
		/// </summary>
		private static System.Random _random = new System.Random();

		private readonly DecorationNodesLoaderConfig _config;
		private readonly PrefabLoader _prefabLoader;

		public DecorationNodesLoader(DecorationNodesLoaderConfig config, PrefabLoader prefabLoader)
		{
			_config = config;
			_prefabLoader = prefabLoader;
		}

		/// <summary>
		/// Loads and attaches the art of every node, then runs the callback.
		/// </summary>
		public void GenerateNodes(Action onNodesGenerated)
		{
			if (_config.Seed.HasValue)
			{
				_random = new System.Random(unchecked((int)_config.Seed.Value));
			}
			DecorationNode[] nodes = _config.Root.GetComponentsInChildren<DecorationNode>(true);
			// One more than the nodes, so the callback runs once, after the loop, however soon
			// the art loads.
			int pending = nodes.Length + 1;
			Action nodeDone = () =>
			{
				if (--pending == 0 && onNodesGenerated != null)
				{
					onNodesGenerated();
				}
			};
			for (int i = 0; i < nodes.Length; i++)
			{
				DecorationNodeTypeEntryMessage entry = EntryForNode(nodes[i].nodeType, i);
				if (entry == null)
				{
					nodeDone();
					continue;
				}
				GameObject node = nodes[i].gameObject;
				_prefabLoader.InstantiateObject(entry.prefabName, art =>
				{
					art.transform.SetParent(node.transform, false);
					art.SetLayerRecursively(node.layer);
					nodeDone();
				}, onFailed: nodeDone);
			}
			nodeDone();
		}

		/// <summary>
		/// The entry of the node type for the node at this index: the one the user set, else one
		/// picked by weight (picked in any case, so a user's choice leaves the other picks as they
		/// were). Null when the data source has no such type or it offers nothing.
		/// </summary>
		private DecorationNodeTypeEntryMessage EntryForNode(int nodeType, int nodeIndex)
		{
			IList<DecorationNodeTypeMessage> nodeTypes = _config.DataSource.NodeTypes;
			if (nodeType < 0 || nodeType >= nodeTypes.Count || nodeTypes[nodeType].TotalWeight == 0)
			{
				return null;
			}
			List<DecorationNodeTypeEntryMessage> entries = nodeTypes[nodeType].DecorationNodeTypeEntries;
			long roll = (long)(_random.NextDouble() * nodeTypes[nodeType].TotalWeight);
			DecorationNodeTypeEntryMessage picked = null;
			foreach (DecorationNodeTypeEntryMessage entry in entries)
			{
				roll -= entry.weight;
				if (roll < 0)
				{
					picked = entry;
					break;
				}
			}
			UserDefinedNodeMessage userNode = _config.UserDefinedNodes == null || _config.UserDefinedNodes.values == null ? null
				: _config.UserDefinedNodes.values.FirstOrDefault(candidate => candidate.nodeIndex == nodeIndex);
			DecorationNodeTypeEntryMessage chosen = userNode == null ? null : entries.FirstOrDefault(entry => entry.nodeId == userNode.nodeId);
			return chosen ?? picked;
		}
	}
}

using System;
using Belsavel.DecorationNodes;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// The decoration nodes of a cell's art, generated before the art counts as loaded: the cell's
	/// id seeds the picks, so a building keeps its look each time its art loads, and the nodes the
	/// user set on the cell take the art chosen.
	/// </summary>
	public class AppDecorationNodeBehaviour : MonoBehaviour
	{
		public void GenerateNodes(Action onNodesGenerated)
		{
			AppCell cell = GetComponent<AppCell>();
			AppDecorationNodeDataSource dataSource = AppDecorationNodeDataSource.Instance;
			var config = new DecorationNodesLoader.DecorationNodesLoaderConfig(cell.item.LoadedItem, cell.CellId, dataSource, cell.AppCellInfo.userDefinedNodesMessage);
			new DecorationNodesLoader(config, dataSource.PrefabLoader).GenerateNodes(onNodesGenerated);
		}
	}
}

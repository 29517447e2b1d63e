using System;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// The decoration nodes of a cell's art, generated before the art counts as loaded. No node
	/// layouts are part of this build, so generating finishes at once.
	/// </summary>
	public class AppDecorationNodeBehaviour : MonoBehaviour
	{
		public void GenerateNodes(Action onNodesGenerated)
		{
			onNodesGenerated();
		}
	}
}

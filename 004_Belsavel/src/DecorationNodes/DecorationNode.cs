using UnityEngine;

namespace Belsavel.DecorationNodes
{
	/// <summary>
	/// A spot in an art object that DecorationNodesLoader fills with art of its type: the index of
	/// the type in the data source's list.
	/// </summary>
	public class DecorationNode : MonoBehaviour
	{
		public int nodeType;
	}
}

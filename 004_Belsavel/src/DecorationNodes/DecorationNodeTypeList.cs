using System.Collections.Generic;
using Belsavel.Core;

namespace Belsavel.DecorationNodes
{
	/// <summary>
	/// The decoration node types ("DecorationNodeTypes"): for each type, the art its nodes may take
	/// and the weight of each.
	/// </summary>
	public class DecorationNodeTypeList : GameContextModel<DecorationNodeTypeListMessage, DecorationNodeTypeList>
	{
		public IList<DecorationNodeTypeMessage> NodeTypes
		{
			get { return Data.values ?? new DecorationNodeTypeMessage[0]; }
		}
	}
}

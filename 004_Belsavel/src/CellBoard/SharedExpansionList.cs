/*
 * Exposes the expansion messages in the model's data dictionary, as a list or by id.
 */
using Belsavel.Core;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// The expansions of the game ("Expansions"), by id.
	/// </summary>
	public class SharedExpansionList : GameContextModel<ExpansionDictionaryMessage, SharedExpansionList>
	{
		public System.Collections.Generic.IEnumerable<IExpansionMessage> Expansions
		{
			// Values that are not expansion messages, nulls included, are left out.
			get { return System.Linq.Enumerable.OfType<IExpansionMessage>(Data.data.Values); }
		}

		public IExpansionMessage GetExpansionById(int expansionId)
		{
			object expansion;
			Data.data.TryGetValue(expansionId, out expansion);
			// An unknown id, or a value of another type, gives null.
			return expansion as IExpansionMessage;
		}
	}
}

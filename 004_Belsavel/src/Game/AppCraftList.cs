using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.Crafting;

namespace Belsavel.Game
{
	/// <summary>
	/// The game's crafts ("Crafts") with what the game adds to them, such as the city hall level
	/// that unlocks each.
	/// </summary>
	public class AppCraftList : GameContextModel<CraftDictionaryMessage, AppCraftList>
	{
		public IEnumerable<AppCraftMessage> Crafts
		{
			get { return Data.data.Values.OfType<AppCraftMessage>(); }
		}

		/// <summary>
		/// The craft with the id; null when there is none.
		/// </summary>
		public AppCraftMessage LoadById(int craftId)
		{
			object craft;
			return Data.data.TryGetValue(craftId, out craft) ? craft as AppCraftMessage : null;
		}
	}
}

/*
 * Finds the crafts that take an item as a part or yield it as product, scanning all on each call
 * into a new list; a craft with null parts or product never matches.
 */
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;

namespace Belsavel.Crafting
{
	/// <summary>
	/// The craft recipes ("Crafts"), by craft id.
	/// </summary>
	public class CraftList : GameContextModel<CraftDictionaryMessage, CraftList>
	{
		public List<ICraftMessage> GetCraftsRequiringPart(int itemId)
		{
			return Crafts.Where(craft => craft.BaseCraft.parts != null && craft.BaseCraft.parts.Any(part => part.itemId == itemId)).ToList();
		}

		public List<ICraftMessage> GetCraftsWithResult(int itemId)
		{
			return Crafts.Where(craft => craft.BaseCraft.product != null && craft.BaseCraft.product.itemId == itemId).ToList();
		}

		private IEnumerable<ICraftMessage> Crafts
		{
			get { return Data.data.Values.Cast<ICraftMessage>(); }
		}
	}
}

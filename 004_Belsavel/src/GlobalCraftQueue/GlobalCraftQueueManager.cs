using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.Crafting;

namespace Belsavel.GlobalCraftQueue
{
	/// <summary>
	/// The global craft queues: the buildings that craft.
	/// </summary>
	public interface IGlobalCraftQueueManager
	{
		List<IGlobalCraftQueueMessage> GlobalCraftQueueIdForProductItemId(int itemId);
	}

	/// <summary>
	/// The global craft queues ("GlobalCraftQueues"), by queue id.
	/// </summary>
	public class GlobalCraftQueueList : GameContextModel<GlobalCraftQueueDictionaryMessage, GlobalCraftQueueList>
	{
		public IEnumerable<IGlobalCraftQueueMessage> Queues
		{
			get { return Data.data.Values.Cast<IGlobalCraftQueueMessage>(); }
		}
	}

	public class GlobalCraftQueueManager : IGlobalCraftQueueManager
	{
		/// <summary>
		/// The queues that craft the item; none while crafts or queues are not known.
		/// </summary>
		public List<IGlobalCraftQueueMessage> GlobalCraftQueueIdForProductItemId(int itemId)
		{
			CraftList crafts = CraftList.Instance;
			GlobalCraftQueueList queues = GlobalCraftQueueList.Instance;
			if (crafts == null || queues == null)
			{
				return new List<IGlobalCraftQueueMessage>();
			}
			HashSet<int> queueIds = new HashSet<int>(crafts.GetCraftsWithResult(itemId).Select(craft => craft.BaseCraft.globalCraftQueueId));
			return queues.Queues.Where(queue => queueIds.Contains(queue.BaseGlobalCraftQueue.id)).ToList();
		}
	}

	public static class GlobalCraftQueueManagerFactory
	{
		private static IGlobalCraftQueueManager _manager = new GlobalCraftQueueManager();

		public static IGlobalCraftQueueManager GetGlobalCraftQueueManager()
		{
			return _manager;
		}
	}
}

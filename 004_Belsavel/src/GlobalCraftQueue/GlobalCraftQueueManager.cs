using System;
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
		List<IGlobalCraftQueueMessage> GlobalCraftQueuesForProductItemId(int itemId);
		int CraftsQueuedWithProductItemId(int itemId);
		long TimeRemainingUntilItemCrafted(int itemId);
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

	/// <summary>
	/// The user's global craft queues ("UserGlobalCraftQueues"), by queue id.
	/// </summary>
	public class UserGlobalCraftQueueList : GameContextModel<UserGlobalCraftQueueDictionaryMessage, UserGlobalCraftQueueList>
	{
		public IEnumerable<UserGlobalCraftStateMessage> QueuedCrafts
		{
			get { return Data.data.Values.SelectMany(queue => queue.crafts ?? new List<UserGlobalCraftStateMessage>()); }
		}
	}

	public class GlobalCraftQueueManager : IGlobalCraftQueueManager
	{
		/// <summary>
		/// The queues that craft the item; none while crafts or queues are not known.
		/// </summary>
		public List<IGlobalCraftQueueMessage> GlobalCraftQueuesForProductItemId(int itemId)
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

		/// <summary>
		/// How many crafts the user has queued that make the item; none while crafts or the user's
		/// queues are not known.
		/// </summary>
		public int CraftsQueuedWithProductItemId(int itemId)
		{
			CraftList crafts = CraftList.Instance;
			UserGlobalCraftQueueList userQueues = UserGlobalCraftQueueList.Instance;
			if (crafts == null || userQueues == null)
			{
				return 0;
			}
			HashSet<int> craftIds = new HashSet<int>(crafts.GetCraftsWithResult(itemId).Select(craft => craft.BaseCraft.craftId));
			return userQueues.QueuedCrafts.Count(craft => craftIds.Contains(craft.craftId));
		}

		/// <summary>
		/// Seconds until the first of the user's queued crafts that make the item is ready (0 when
		/// it is ready to collect); -1 when none is queued.
		/// </summary>
		public long TimeRemainingUntilItemCrafted(int itemId)
		{
			CraftList crafts = CraftList.Instance;
			UserGlobalCraftQueueList userQueues = UserGlobalCraftQueueList.Instance;
			if (crafts == null || userQueues == null)
			{
				return -1;
			}
			HashSet<int> craftIds = new HashSet<int>(crafts.GetCraftsWithResult(itemId).Select(craft => craft.BaseCraft.craftId));
			List<long> readyTimes = userQueues.QueuedCrafts.Where(craft => craftIds.Contains(craft.craftId)).Select(craft => craft.readyTime).ToList();
			return readyTimes.Count == 0 ? -1 : Math.Max(0, readyTimes.Min() - TimeUtils.Now);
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

/*
 * Holds string constants for core loop tracking and sends core loop events through the logger
 * singleton's core loop track data. LogCore sets all seven fields and sends them. It defaults to
 * the game actions channel, the view action and empty groups. Initialize, guarded by a static
 * flag, creates one private listener for UpdateHaveItemEvent. When the updated item is a POI, the
 * listener logs a tap-to-finish event with the item id as group3.
 */
using System;

namespace Belsavel.Game
{
    public static class CoreLoopTrackUtils
    {
		/// <summary>
		/// Values for LogCore's channel argument.
		/// </summary>
		public const string kChannelGameActions = "GameActions";
		public const string kChannelHUDClicks = "HUDClicks";
		public const string kChannelDialogs = "Dialogs";

		#region Actions
		/// <summary>
		/// Values for LogCore's action argument.
		/// </summary>
		public const string kActionView = "View";
		public const string kActionOpen = "Open";
		public const string kActionTap = "Tap";
		public const string kActionPlace = "Place";
		public const string kActionClose = "Close";
		public const string kActionCollect = "Collect";
		public const string kActionCraft = "Craft";
		public const string kActionSell = "Sell";
		public const string kActionPromote = "Promote";
		#endregion

		#region Group1
		/// <summary>
		/// Values for LogCore's group1 argument, such as kGroup1POI used by the listener below.
		/// </summary>
		public const string kGroup1Marketplace = "Marketplace";
		public const string kGroup1CityHall = "CityHall";
		public const string kGroup1Market = "Market";
		public const string kGroup1Business = "Business";
		public const string kGroup1TrainStation = "TrainStation";
		public const string kGroup1Industry = "Industry";
		public const string kGroup1Expansion = "Expansion";
		public const string kGroup1POI = "POI";
		public const string kGroup1Toaster = "Toaster";
		public const string kGroup1Houses = "Houses";
		public const string kGroup1CivicBuildings = "CivicBuildings";
		public const string kGroup1Landmarks = "Landmarks";
		public const string kGroup1Decorations = "Decorations";
		public const string kGroup1Loot = "Loot";
		public const string kGroup1Announcements = "Announcements";
		#endregion

		#region Group2
		/// <summary>
		/// Values for LogCore's group2 argument. Several contain spaces and are sent exactly as
		/// written.
		/// </summary>
		public const string kGroup2MainUI = "MainUI";
		public const string kGroup2ExpansionLocked = "Expansion Locked";
		public const string kGroup2ExpansionPOI = "Expansion POI";
		public const string kGroup2ExpansionParts = "Expansion Parts UI";
		public const string kGroup2Expand = "Expand";
		public const string kGroup2Dialog = "Dialog";
		public const string kGroup2UnlockPOI = "Unlock POI";
		public const string kGroup2TapToFinish = "Tap to Finish";
		public const string kGroup2RachelText = "Rachel Text";
		public const string kGroup2RachelTextGoButton = "Rachel Text Go Button"; //used to indicate that the user tapped the "GO!" button (vs. tapping to advance the conversation)
		#endregion

		#region Results
		public const string kResultSuccess = "Success";
		public const string kResultFailed = "Failed";
		#endregion

		/// <summary>
		/// Set once the listener is attached, so later Initialize calls return without attaching a
		/// second one.
		/// </summary>
		private static bool _initialized = false;
		/// <summary>
		/// Keeps a static reference to the single listener created by Initialize.
		/// </summary>
		private static CoreLoopEventListener _eventListener;

		public static void LogCore(
			string channel = kChannelGameActions,
			string action = kActionView,
			string group1 = "",
			string group2 = "",
			string group3 = "",
			string group4 = "",
			string group5 = ""
		)
		{
			var logger = Singleton<Belsavel.JalneLio.S8Logger>.Instance;
			var trackData = logger.GetTrackDataWithCategory<Belsavel.JalneLio.CoreLoopTrackData>(Belsavel.JalneLio.CoreLoopTracker.CAT_CORE_LOOP);
			// With no track data, the event is dropped without an error.
			if (trackData == null) return;
			trackData.Channel = channel;
			trackData.Action = action;
			trackData.Group1 = group1;
			trackData.Group2 = group2;
			trackData.Group3 = group3;
			trackData.Group4 = group4;
			trackData.Group5 = group5;
			trackData.Send();
		}

		/// <summary>
		/// Subscribe to all the events that we want to track for the Core Loop
		/// </summary>
		public static void Initialize()
		{
			if(_initialized)
				return;

			_eventListener = new CoreLoopEventListener();
			_eventListener.AttachToEvents();
			_initialized = true;
		}

		private class CoreLoopEventListener : Belsavel.Events.IEventListener<Belsavel.Events.UpdateHaveItemEvent>
		{
			public CoreLoopEventListener()
			{
			}

			#region IEventListener<UpdateHaveItemEvent> implementation

			public void OnEventReceived(Belsavel.Events.UpdateHaveItemEvent eventReceived)
			{
				var itemRef = Belsavel.Items.ItemFactory.LoadById<Game.Items.IAppItem>(eventReceived.ItemId);
				// Every item update is loaded by id, but only POI items produce a log entry.
				if (itemRef.IsPOI)
				{
					LogCore(
						kChannelGameActions,
						kActionTap,
						kGroup1POI,
						kGroup2TapToFinish,
						itemRef.ItemId.ToString(),
						string.Empty,
						string.Empty);
				}
			}

			public void AttachToEvents()
			{
				Belsavel.Events.EventManager.AttachListener<Belsavel.Events.UpdateHaveItemEvent>(this);
			}

			/// <summary>
			/// Empty, so once attached the listener is never detached.
			/// </summary>
			public void DetachFromEvents()
			{
			}

			#endregion
		}
	}
}

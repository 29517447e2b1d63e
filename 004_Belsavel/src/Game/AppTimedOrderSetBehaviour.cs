using System;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Currency;
using Belsavel.Game.Items;
using Belsavel.InputHandling;
using Belsavel.Items;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// The timed order set's building (the boardwalk) on the board. Its animator
	/// ("TimedOrderSetStateMachine", a copy per cell) follows the set's state through the int
	/// parameter "State"; the states' behaviours answer taps on the building or its bubble. The
	/// building is locked below its city hall level and must be repaired (upgraded to the
	/// repaired item, for coins, then built; while it is built the cell's building behaviour
	/// runs instead) before its set starts.
	/// </summary>
	[RequireComponent(typeof(Cell))]
	public class AppTimedOrderSetBehaviour : MonoBehaviour, ICellBoardItemUpgradeDataSource, ITimedOrderSetRepairViewControllerDelegate
	{
		public const string kAnimatorStateMachineName = "TimedOrderSetStateMachine";
		public const string kStateParameterName = "State";

		/// <summary>
		/// The value of the animator's "State" parameter; each names its state.
		/// </summary>
		public enum TimedOrderSetState
		{
			Loading,
			Locked,
			IsUnderConstruction,
			Ready,
			ReadyToDeliver,
			ReadyToDeliverPartial,
			OnCooldown
		}

		/// <summary>
		/// Raised when the building is tapped; the active state answers.
		/// </summary>
		public event Action TimedOrderSetWasTapped = delegate { };

		private AppCell _cell;
		private Animator _animator;
		private ICTATap _ctaTap;
		private TimedOrderSetReminderViewController _reminder;

		private static AppTimedOrderSetManager Manager
		{
			get { return AppTimedOrderSetManager.Instance; }
		}

		public Transform CellPivot
		{
			get { return _cell.pivot; }
		}

		public int UnlockLevel
		{
			get { return ItemFactory.LoadById<IAppItem>(_cell.ItemId).RequiredCityHallLevel; }
		}

		/// <summary>
		/// Waiting for the set, then locked below the city hall level, then under repair, then
		/// the set's state.
		/// </summary>
		public TimedOrderSetState CurrentState
		{
			get
			{
				if (!Manager.HasOrderSet)
				{
					return TimedOrderSetState.Loading;
				}
				if (AppUserInfo.Instance.CityHallLevel < UnlockLevel)
				{
					return TimedOrderSetState.Locked;
				}
				if (IsUnderConstruction)
				{
					return TimedOrderSetState.IsUnderConstruction;
				}
				if (IsOnCooldown())
				{
					return TimedOrderSetState.OnCooldown;
				}
				if (IsReadyToDeliver())
				{
					return TimedOrderSetState.ReadyToDeliver;
				}
				return IsReadyToDeliverPartial ? TimedOrderSetState.ReadyToDeliverPartial : TimedOrderSetState.Ready;
			}
		}

		/// <summary>
		/// Not yet the repaired item, or its repair is still being built.
		/// </summary>
		private bool IsUnderConstruction
		{
			get { return _cell.ItemId != GameContextModel<AppConstantsMessage, AppConstants>.Instance.TimedOrderSetItemId || _cell.CellInfo.BaseCell.IsBeingBuilt(); }
		}

		public bool IsOnCooldown()
		{
			return Manager.IsOnCooldown();
		}

		public bool IsReadyToDeliver()
		{
			return Manager.IsReadyToDeliver();
		}

		public bool IsReadyToDeliverPartial
		{
			get { return Manager.IsReadyToDeliverPartial; }
		}

		public long CooldownTimeLeft()
		{
			return Manager.CooldownTimeLeft();
		}

		public long CooldownTotalTime()
		{
			return Manager.CooldownTotalTime();
		}

		/// <summary>
		/// Seconds the repair takes to build.
		/// </summary>
		public long RepairTime
		{
			get { return ItemFactory.LoadById<ICellBoardItem>(ItemUpgradeManager.Instance.NextLevelItemId(_cell.ItemId)).BuildMaturity; }
		}

		/// <summary>
		/// The coins among the parts of the repair.
		/// </summary>
		public int RepairCost
		{
			get { return (int)new ItemUpgradeModel(_cell.ItemId).PartsForUpgrade.Where(part => part.Currency == CurrencyType.Coins).Sum(part => part.QuantityNeeded); }
		}

		/// <summary>
		/// Takes the repair's parts and starts building the repaired item; false, taking nothing,
		/// when the building is repaired already, locked, or a part is missing.
		/// </summary>
		public bool RepairItem()
		{
			if (CurrentState != TimedOrderSetState.IsUnderConstruction || !CanUpgrade(_cell) || !new ItemUpgradeModel(_cell.ItemId).PartsForUpgrade.Consume())
			{
				return false;
			}
			int repairedItemId = ItemUpgradeManager.Instance.NextLevelItemId(_cell.ItemId);
			ChangeEventController.Instance.AddChangeEvent(new UpgradeCellChangeEventMessage { cellChangeEventMessage = new CellChangeEventMessage(_cell.CellId), newItemId = repairedItemId });
			return _cell.Upgrade(this, null);
		}

		public bool CanUpgrade(Cell cell)
		{
			return ItemFactory.LoadById<ICellBoardItem>(UpgradedItemId(cell)).IsValid();
		}

		public int UpgradedItemId(Cell cell)
		{
			return ItemUpgradeManager.Instance.NextLevelItemId(cell.ItemId);
		}

		/// <summary>
		/// Sets the animator's state parameter to the set's state.
		/// </summary>
		public void RefreshAnimatorState()
		{
			_animator.SetInteger(kStateParameterName, (int)CurrentState);
		}

		/// <summary>
		/// A tap as the user's, e.g. from a reminder.
		/// </summary>
		public void SimulateTap()
		{
			TimedOrderSetWasTapped();
		}

		public void ShowCTA(string stateName, ICTATap ctaTap)
		{
			_ctaTap = ctaTap;
			this.GetOrAddComponent<CTATappableBehaviour>().ShowTappableCTAForState(stateName, gameObject);
		}

		/// <summary>
		/// The state whose CTA is shown; null when none is.
		/// </summary>
		public ICTATap CTATap
		{
			get { return _ctaTap; }
		}

		public void HideCTA()
		{
			_ctaTap = null;
			this.GetOrAddComponent<CTATappableBehaviour>().HideCTA();
		}

		private void Awake()
		{
			_cell = GetComponent<AppCell>();
			_animator = gameObject.GetOrAddComponent<Animator>();
			_animator.runtimeAnimatorController = Instantiate(Resources.Load<RuntimeAnimatorController>(kAnimatorStateMachineName));
			foreach (AppTimedOrderSetStateMachineBehaviour state in _animator.GetBehaviours<AppTimedOrderSetStateMachineBehaviour>())
			{
				state.TimedOrderSetBehaviour = this;
				state.StateEntered += HandleStateEntered;
			}
		}

		/// <summary>
		/// Once every order left can be delivered, a reminder slides in for a while; it goes when
		/// that is no longer so.
		/// </summary>
		private void HandleStateEntered(Type state)
		{
			if (_reminder != null)
			{
				_reminder.Dismiss();
				_reminder = null;
			}
			if (state == typeof(AppTimedOrderSetReadyToDeliverStateBehaviour))
			{
				_reminder = new TimedOrderSetReminderViewController(this);
				TimedOrderSetReminderViewController.Present(_reminder, ViewPresentation.Immediate);
			}
		}

		/// <summary>
		/// The set starts once the building is ready for it.
		/// </summary>
		private void Update()
		{
			TimedOrderSetState state = CurrentState;
			if (state != TimedOrderSetState.Loading && state != TimedOrderSetState.Locked && state != TimedOrderSetState.IsUnderConstruction && !Manager.IsStarted)
			{
				Manager.StartOrderSet();
			}
			RefreshAnimatorState();
		}

		/// <summary>
		/// A tap on the bubble goes to the state that showed it; a tap on the building to the
		/// active state.
		/// </summary>
		private void OnObjectTapEnded(TappableObject tappableObject)
		{
			CTATappableBehaviour cta = GetComponent<CTATappableBehaviour>();
			if (cta != null && tappableObject.transform == cta.CTATransform)
			{
				if (_ctaTap != null)
				{
					_ctaTap.OnCTATap();
				}
			}
			else if (tappableObject.gameObject == gameObject)
			{
				TimedOrderSetWasTapped();
			}
		}
	}
}

using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Events;
using Belsavel.Game.ChangeEvents;
using Belsavel.InputHandling;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// The city hall on the board: it upgrades the city hall level and collects the revenue of the
	/// mastered businesses. Its animator ("CityHallStateMachine", a copy per cell) follows the
	/// city hall's state through the int parameter "State", and the states' behaviours answer taps
	/// on the building or its bubble.
	/// </summary>
	[RequireComponent(typeof(Cell))]
	public class CityHallCellBehaviour : MonoBehaviour
	{
		public const string kAnimatorStateMachineName = "CityHallStateMachine";
		public const string kStateParameterName = "State";

		/// <summary>
		/// The value of the animator's "State" parameter.
		/// </summary>
		public enum CityHallState
		{
			Idle,
			ReadyToCollect,
			UpgradeReady,
			UpgradeComplete
		}

		private AppCell _cell;
		private Animator _animator;
		private CityHallModel _model;
		private ICTATap _ctaTap;

		public CityHallModel Model
		{
			get { return _model; }
		}

		/// <summary>
		/// A finished upgrade first, then revenue to collect, then an upgrade that can start.
		/// </summary>
		public CityHallState CurrentState
		{
			get
			{
				long now = TimeUtils.Now;
				if (_model.UpgradeStatus != AppServerConstants.CityHallStatus.Normal)
				{
					return _model.CanCompleteUpgrade(now) ? CityHallState.UpgradeComplete : CityHallState.Idle;
				}
				if (_model.CanCollectRevenue(now))
				{
					return CityHallState.ReadyToCollect;
				}
				return _model.CanUpgrade(_cell) ? CityHallState.UpgradeReady : CityHallState.Idle;
			}
		}

		/// <summary>
		/// The prefab of the item the city hall becomes, loaded ahead of the upgrade's completion.
		/// </summary>
		public string UpgradedCityHallItemPrefabName
		{
			get { return _cell.CellItemPrefabName(_model.UpgradedItemId(_cell)); }
		}

		private void Awake()
		{
			_cell = GetComponent<AppCell>();
			_model = new CityHallModel(_cell.ItemId, _cell.CellId);
			_animator = gameObject.GetOrAddComponent<Animator>();
			_animator.runtimeAnimatorController = Instantiate(Resources.Load<RuntimeAnimatorController>(kAnimatorStateMachineName));
			foreach (CityHallStateMachineBehaviour state in _animator.GetBehaviours<CityHallStateMachineBehaviour>())
			{
				state.CityHallBehaviour = this;
			}
		}

		private void Update()
		{
			_animator.SetInteger(kStateParameterName, (int)CurrentState);
		}

		public bool UpgradeBuilding()
		{
			return _model.UpgradeBuilding();
		}

		public void SpeedUpUpgrade()
		{
			_model.UpgradeSpedUp(TimeUtils.Now, _cell);
		}

		/// <summary>
		/// A new level shows what it unlocks.
		/// </summary>
		public void UpgradeComplete()
		{
			int level = AppUserInfo.Instance.CityHallLevel;
			_model.UpgradeCompleted(TimeUtils.Now, _cell);
			if (AppUserInfo.Instance.CityHallLevel > level)
			{
				CityHallLevelUpViewController.Present(new CityHallLevelUpViewController(AppUserInfo.Instance.CityHallLevel), ViewPresentation.Immediate);
			}
		}

		/// <summary>
		/// Collects the revenue grown since the last collection, when it may be collected: the
		/// server is told the total, and the coins drop from the mastered businesses.
		/// </summary>
		public void CollectRevenue(long now)
		{
			if (!_model.CanCollectRevenue(now))
			{
				return;
			}
			long revenue = _model.GetRevenue(now);
			GameContextModel<AppUserInfoMessage, AppUserInfo>.Instance.UserGlobalCityHallInfo.lastRevenueCollectionTime = now;
			ChangeEventController.Instance.AddChangeEvent(new CollectRevenueChangeEventMessage(revenue));
			CityHallRevenueCollectManager.Instance.CollectRevenue((int)revenue);
			EventManager.BroadcastEvent(CollectRevenueEvent.GetSharedEvent());
		}

		public void ShowCTA(string stateName, ICTATap ctaTap)
		{
			_ctaTap = ctaTap;
			this.GetOrAddComponent<CTATappableBehaviour>().ShowTappableCTAForState(stateName, gameObject);
		}

		public void HideCTA()
		{
			_ctaTap = null;
			this.GetOrAddComponent<CTATappableBehaviour>().HideCTA();
		}

		/// <summary>
		/// A tap on the bubble goes to the state that showed it.
		/// </summary>
		private void OnObjectTapEnded(TappableObject tappableObject)
		{
			CTATappableBehaviour cta = GetComponent<CTATappableBehaviour>();
			if (_ctaTap != null && cta != null && tappableObject.transform == cta.CTATransform)
			{
				_ctaTap.OnCTATap();
			}
		}
	}
}

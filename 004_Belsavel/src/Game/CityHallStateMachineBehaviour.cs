/*
 * Animator state behaviours that handle taps on the city hall cell. The abstract base subscribes
 * to the selection manager when a state is entered, unsubscribes on exit or destruction, and
 * passes a selection of the city hall object to OnBuildingCellSelected. The idle and upgrade-ready
 * states open the city hall dialog, the ready-to-collect state collects revenue at the current
 * time, and the upgrade-complete state pools the upgraded prefab and finishes the upgrade. The
 * three non-idle states also show a call-to-action keyed by a state name and treat a tap on it the
 * same as a selection.
 */
using UnityEngine;
using Belsavel.CellBoard;
using Belsavel.InputHandling;
using Belsavel.UI;

namespace Belsavel.Game
{
    public class CityHallIdleStateMachineBehaviour : CityHallStateMachineBehaviour
    {
        protected override void OnBuildingCellSelected()
        {
            SelectionManager.Instance.Deselect();
            CityHallViewController.Present(new CityHallViewController(CityHallBehaviour), ViewPresentation.Immediate);
        }
    }

    public class CityHallReadyToCollectStateMachineBehaviour : CityHallStateMachineBehaviour, ICTATap
    {
        [SerializeField] private string ctaStateName = string.Empty;

        protected override void SetupState()
        {
            base.SetupState();
            // If the field is left empty in the inspector, the key falls back to the concrete
            // class name.
            if (string.IsNullOrEmpty(ctaStateName))
            {
                ctaStateName = GetType().Name;
            }
            CityHallBehaviour.ShowCTA(ctaStateName, this);
        }
        protected override void CleanupState()
        {
            base.CleanupState();
            // The call-to-action is hidden on exit, so it does not stay visible after the state
            // ends.
            CityHallBehaviour.HideCTA();
        }

        public void OnCTATap()
        {
            // A tap on the call-to-action takes the same path as selecting the building.
            OnBuildingCellSelected();
        }

        protected override void OnBuildingCellSelected()
        {
            SelectionManager.Instance.Deselect();
            CityHallBehaviour.CollectRevenue(Belsavel.Core.TimeUtils.Now);
        }

    }

    public class CityHallUpgradeReadyStateMachineBehaviour : CityHallStateMachineBehaviour, ICTATap
    {
        [SerializeField] private string ctaStateName = string.Empty;

        protected override void SetupState()
        {
            base.SetupState();
            if (string.IsNullOrEmpty(ctaStateName))
            {
                ctaStateName = GetType().Name;
            }
            CityHallBehaviour.ShowCTA(ctaStateName, this);
        }
        protected override void CleanupState()
        {
            base.CleanupState();
            CityHallBehaviour.HideCTA();
        }

        public void OnCTATap()
        {
            OnBuildingCellSelected();
        }

        protected override void OnBuildingCellSelected()
        {
            SelectionManager.Instance.Deselect();
            CityHallViewController.Present(new CityHallViewController(CityHallBehaviour), ViewPresentation.Immediate);
        }
    }

    public class CityHallUpgradeCompleteStateMachineBehaviour : CityHallStateMachineBehaviour, ICTATap
    {
        [SerializeField] private string ctaStateName = string.Empty;

        protected override void SetupState()
        {
            base.SetupState();
            // Pools one instance of the upgraded city hall prefab on entry, before the tap that
            // completes the upgrade.
            Core.PrefabPooler.PoolPrefab(CityHallBehaviour.UpgradedCityHallItemPrefabName, 1);
            if (string.IsNullOrEmpty(ctaStateName))
            {
                ctaStateName = GetType().Name;
            }
            CityHallBehaviour.ShowCTA(ctaStateName, this);
        }
        protected override void CleanupState()
        {
            base.CleanupState();
            CityHallBehaviour.HideCTA();
        }

        public void OnCTATap()
        {
            OnBuildingCellSelected();
        }

        protected override void OnBuildingCellSelected()
        {
            SelectionManager.Instance.Deselect();
            CityHallBehaviour.UpgradeComplete();
        }
    }

    public abstract class CityHallStateMachineBehaviour : StateMachineBehaviour, ISelectionSubscriber
    {
        /// <summary>
        /// Must be assigned before a derived state is entered, because their setup and selection
        /// handling dereference it.
        /// </summary>
        public CityHallCellBehaviour CityHallBehaviour { get; set; }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
        {
            SetupState();
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
        {
            CleanupState();
        }

        void ISelectionSubscriber.OnManagedSelection()
        {
            // Every subscriber is notified of selections, so this acts only when the city hall
            // object is the one selected.
            if (SelectionManager.Instance.IsSelected(CityHallBehaviour.gameObject))
            {
                OnBuildingCellSelected();
            }
        }

        void ISelectionSubscriber.OnManagedDeselection()
        {
        }

        bool ISelectionSubscriber.IsActive()
        {
            // Always reports active. The subscription's lifetime is controlled instead by
            // AddSubscriber in setup and RemoveSubscriber in cleanup.
            return true;
        }

        protected abstract void OnBuildingCellSelected();
        protected virtual void SetupState()
        {
            SelectionManager.Instance.AddSubscriber(this);
        }

        protected virtual void CleanupState()
        {
            // Checked so that cleanup, including the call from OnDestroy, does not use a selection
            // manager that is not instantiated.
            if (SelectionManager.IsInstantiated())
            {
                SelectionManager.Instance.RemoveSubscriber(this);
            }
        }

        private void OnDestroy() 
        {
            // Removes the subscription even when the object is destroyed without a state exit
            // first. Derived overrides also hide the call-to-action here.
            CleanupState();
        }
    }
}

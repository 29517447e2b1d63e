/*
 * Carries the data for the permit info dialog and shows it: Configure stores the controller, sets
 * the population slider and the "current/unlock" label, and shows the get-more-houses button only
 * when there are no permits. The view forwards show begin to the controller's permit refresh and
 * the fill-orders button to GoToOrder, so Configure must run before either.
 */
using UnityEngine;
using Belsavel.UI;
using Belsavel.UI.Startup;
using Belsavel.Core;
using Belsavel.UI.Snapshotter;
using Belsavel.UI.Tutorials;
using System;
using HomeCity.Tutorials;

namespace Belsavel.Game
{
    //---------------------------------------------------------------------------------------------------
    // View Config
    //---------------------------------------------------------------------------------------------------
    public class PermitInfoViewConfig
    {
        /// <summary>
        /// Assigned straight to the slider's value, so it is read within the slider's min and max.
        /// </summary>
        public float progressToNextUnlock;
        public int currentPopulation;
        public int unlockPopulation;
        public bool hasPermits;
        public PermitInfoViewController controller;
    }

    //---------------------------------------------------------------------------------------------------
    //view
    //---------------------------------------------------------------------------------------------------
    public class PermitInfoView : MonoBehaviour, IConfigurable<PermitInfoViewConfig>, IViewShowBeginSubscriber, IViewEventSubscriber
    {
        [SerializeField] private RectTransform _permitContainer;
        [SerializeField] private FontController _populationLabel;
        [SerializeField] private UnityEngine.UI.Slider _populationSlider;
        [SerializeField] private UnityEngine.UI.Button _getMoreHousesButton;

        private PermitInfoViewController _controller;

        public RectTransform PermitContainer
        {
            get
            {
                return _permitContainer;
            }
        }

        void Awake()
        {
            // The helper is added if absent, and OnDestroy reads it with GetComponent, so it
            // relies on Awake having run.
            this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
        }

        void OnDestroy()
        {
            this.GetComponent<ViewShowHideHelper>().Unsubscribe(this);
        }

        public void Configure(PermitInfoViewConfig config)
        {
            _controller = config.controller;
            _populationSlider.value = config.progressToNextUnlock;
            // A population of 1234 with an unlock at 5000 reads "1,234/5,000" under a
            // comma-grouping culture.
            _populationLabel.text = config.currentPopulation.ToString("n0") + "/" + config.unlockPopulation.ToString("n0");

            // The button shows only when the player has no permits.
            _getMoreHousesButton.gameObject.SetActive(!config.hasPermits);
        }

        public void OnViewShowBegin(GameObject view)
        {
            // Permit cells are refreshed each time the view begins to show.
            _controller.RefreshPermits();
        }

        public void OnFillOrdersButtonPressed()
        {
            _controller.GoToOrder();
        }
    }
}

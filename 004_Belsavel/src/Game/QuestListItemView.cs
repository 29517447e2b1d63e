/*
 * Shows one quest as a selectable cell. Configure loads the quest image, switches the new,
 * limited-time, featured and daily badges, and for time-dependent quests starts a countdown whose
 * end makes the list controller reload every cell. Selection flows both ways: the collection sets
 * Selected, which moves the toggle, and a touch on the toggle reports back through
 * OnElementSelected and the controller.
 */
using System;
using Belsavel.Core;
using Belsavel.Quests;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// Built anew by QuestListCollectionViewController for each cell setup.
    /// </summary>
    public struct QuestListItemViewConfig
    {
        public QuestListCollectionViewController controller;
        public IQuest quest;
        public string imageUrl;
        public bool newBadgeVisible;
    }
    
    public class QuestListItemView : MonoBehaviour, IConfigurable<QuestListItemViewConfig>, ICollectionViewElement, ISelectableElement
    {
        [SerializeField] private Toggle _toggle;
        [SerializeField] private Image _questImage;
        [SerializeField] private CountdownLabel _limitedTimer;
        
        [SerializeField] private RectTransform _newContainer;
        [SerializeField] private RectTransform _limitedTimeContainer;
        [SerializeField] private RectTransform _featuredContainer;
        [SerializeField] private RectTransform _dailyContainer;
        
        
        private QuestListCollectionViewController _controller;
        
        private bool _selected;
        
        #region ICollectionViewElement implementation
        public void Configure(QuestListItemViewConfig config)
        {
            _controller = config.controller;
            IQuest quest = config.quest;

            // A string that passes CheckValidURL is loaded from the web; anything else is treated
            // as a local sprite name.
            if (config.imageUrl.CheckValidURL())
                _questImage.AsyncLoadSpriteFromURL(config.imageUrl);
            else
                _questImage.AsyncLoadSprite(config.imageUrl);

            _newContainer.gameObject.SetActive(config.newBadgeVisible);
            _limitedTimeContainer.gameObject.SetActive(quest.IsTimeDependent);
            _featuredContainer.gameObject.SetActive(quest.IsFeatured);
            _dailyContainer.gameObject.SetActive( quest.IsRecurring );
            
            // Only time-dependent quests start a countdown; for others the timer is left as it
            // was, inside its hidden container.
            if (quest.IsTimeDependent)
            {
                _limitedTimer.SetupCountdown(quest.GetTimeRemaining(),
                                             TimeUtils.FormatTwoDigitDHMSString,
                                             UpdateTimeDependentUI,
                                             CountdownCompleteCallback);
            }
        }

        public void Cleanup()
        {
            
        }

        public int Index { get; set; }

        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
                // The toggle follows the selection state; such changes are not reported as taps,
                // because OnToggleValueChanged only forwards touched changes.
                _toggle.SetIsOn(_selected);
            }
        }

        public ElementSelectionCallback OnElementSelected { get; set; }
        
        #endregion

        #region other UI callbacks
        public void UpdateTimeDependentUI(long timeLeft = 0)
        {
            
        }

        public void CountdownCompleteCallback()
        {
            // Reloading rebuilds every cell from the live active quest list rather than updating
            // only this cell.
            _controller.ReloadData();
        }
        
        /// <summary>
        /// Passes Index, the cell's position in the list, so the controller can look up the same
        /// quest.
        /// </summary>
        public void OnToggleValueChanged(bool enabled)
        {
            // Due to a bug in 5.0 UGUI implementation, toggle can't respond to toggle event when configured, not by touching, 
            // the touch status indirectly records here to future check
            if (!_toggle.WasTouched()) return;
        
            // notify generic element selection callback
            if (OnElementSelected != null) OnElementSelected(this, enabled);

            // notify controller the cell was tapped.
            _controller.OnCellTapped(Index);
        }
        #endregion
    }
}

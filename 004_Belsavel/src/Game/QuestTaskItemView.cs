/*
 * Shows one task as a list cell, configured from values QuestTaskCollectionViewController builds.
 * Configure fills the title, hint and progress count, shows the action button only when the task
 * has a runnable action and the skip button only for a positive price, sets up the task image, and
 * shows either the complete or the active container. Both buttons pass the cell's Index back to
 * the controller, which looks the task up again.
 */
using System;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.QuestActions;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// A class, built freshly by the controller for every setup call.
    /// </summary>
    public class QuestTaskItemViewConfig
    {
        public QuestTaskCollectionViewController controller;
        public double taskProgress;
        public double taskTarget;
        public int skipCost;
        public bool isComplete;
        public string prefabName;
        public string imageUrl;
        public string actionButtonText;
        public string title;
        public string hint;
        public bool hasAction;
    }
    
    public class QuestTaskItemView : MonoBehaviour, IConfigurable<QuestTaskItemViewConfig>, ICollectionViewElement
    {
        [SerializeField] private FontController _titleLabel;
        [SerializeField] private FontController _hintLabel;
        [SerializeField] private FontController _progressLabel;
        [SerializeField] private Button _actionButton;
        [SerializeField] private FontController _actionButtonLabel;
        [SerializeField] private Button _skipButton;
        [SerializeField] private FontController _skipPriceLabel;
        [SerializeField] private GameObject _taskCompleteContainer;
        [SerializeField] private GameObject _taskActiveContainer;
        [SerializeField] private UI3DImage _taskImage;
        [SerializeField] private RectTransform _invalidTaskContainer;

        private QuestTaskCollectionViewController _controller;
        
        
        #region ICollectionViewElement implementation
        /// <summary>
        /// Progress is written as progress slash target with default number formatting: 3 and 5
        /// give "3/5", and 2.5 and 5 give "2.5/5".
        /// </summary>
        public void Configure(QuestTaskItemViewConfig config)
        {
            _controller = config.controller;
            
            _titleLabel.text = config.title;
            _hintLabel.text = config.hint;
        
            // Update task progress
            _progressLabel.text = string.Format("{0}/{1}", config.taskProgress, config.taskTarget);
        
            if(config.hasAction)
            {
                _actionButton.gameObject.SetActive(true);
                _actionButtonLabel.text = config.actionButtonText;
            }
            else
            {
                _actionButton.gameObject.SetActive(false);
            }
        
            // A skip cost of 0 or less hides the skip button, so such tasks can't be skipped from
            // this cell.
            if (config.skipCost > 0)
            {
                _skipPriceLabel.text = CurrencyManager.Instance.FormatCurrencyString(config.skipCost);
                _skipButton.gameObject.SetActive(true);
            } else {
                _skipButton.gameObject.SetActive(false);
            }
        
            _taskImage.Setup(config.prefabName, config.imageUrl);
            
            _taskCompleteContainer.SetActive(config.isComplete);
            _taskActiveContainer.SetActive(!config.isComplete);
        }

        /// <summary>
        /// Releases the task image; the controller calls this when the collection cleans the cell
        /// up.
        /// </summary>
        public void Cleanup()
        {
            _taskImage.Cleanup();
        }

        public int Index { get; set; }
        #endregion

        #region UI callbacks
        public void OnSkipButtonPressed()
        {
            _controller.SkipTaskAtIndex(Index);
        }

        public void OnActionButtonPressed()
        {
            _controller.PerformActionForTaskAtIndex(Index);
        }
        #endregion
    }
}

/*
 * Feeds a list of rewards into a QuestCompleteCollectionView. Present calls ShowView, which
 * configures the view with this controller. The collection view then asks the controller for the
 * element count, names, sizes and data, and calls OnSetupElement to fill each RewardView from the
 * matching reward. The list is stored by reference and indexed directly by element index.
 */
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Game.Sound;
using Belsavel.Rewards;
using Belsavel.UI;
using Belsavel.UI.MessageBox;
using UnityEngine;

namespace Belsavel.Game
{
	public class QuestCompleteCollectionViewController : ICollectionElementDataProvider<IReward>, ICollectionElementCallbackSubscriber, ICollectionViewDataProvider
	{
        private QuestCompleteCollectionView _questCompleteCollectionView;
	    private List<IReward> _rewards;

        public QuestCompleteCollectionViewController(QuestCompleteCollectionView inView, List<IReward> inRewards){
            _questCompleteCollectionView = inView;
            _rewards = inRewards;
        }



        #region Pushing and Showing and Closing

        public static void Present(QuestCompleteCollectionViewController controller)
        {
            (controller).ShowView();
        }


        private void ShowView()
        {
            _questCompleteCollectionView.Configure(this);
        }

        private void Dismiss()
        {
        }

        #endregion ////////////////////






        #region CollectionViewCallbackReceiver implementation

        public void OnSetupElement(ICollectionViewElement element)
        {
            RewardView view = element as RewardView;

            var reward = GetElementData(element.Index);
            RewardViewConfig config = new RewardViewConfig();
            // The n0 format gives group separators and no decimals under the current culture, so
            // 12500 becomes "12,500" in an English culture.
            config.rewardAmountText = reward.Count().ToString("n0");

            // The sprite name and the prefab name both come from the reward itself.
            config.rewardImageURL = reward.DisplaySpriteName();
            config.rewardPrefabName = reward.DisplayPrefabName();

            view.Configure(config);
        }

        public void OnCleanupElement(ICollectionViewElement element)
        {
        }

        #endregion

        #region CollectionViewDataProvider implementation

        public int GetElementsCount()
        {
            return _rewards.Count;
        }

        public string GetElementName(int index)
        {
            // Every element uses the same prefab name, whatever its index.
            return "QuestCompleteSliderRewardElement";
        }

        public string GetStandinName(int index)
        {
            return "------------------";
        }

        public Size GetElementSize(int index)
        {
            // Preferred and minimum sizes both equal the grid cell size, and both flexible values
            // are 0, so elements neither grow nor shrink.
            return new Size(_questCompleteCollectionView.Layout.cellSize.x, _questCompleteCollectionView.Layout.cellSize.y);
        }

        public Size GetElementMinSize(int index)
        {
            return new Size(_questCompleteCollectionView.Layout.cellSize.x, _questCompleteCollectionView.Layout.cellSize.y);
        }

        public int GetElementFlexibleWidth(int index)
        {
            return 0;
        }

        public int GetElementFlexibleHeight(int index)
        {
            return 0;
        }

        public IReward GetElementData(int index)
        {
            // The index must lie between 0 and GetElementsCount minus one, because the list is
            // indexed directly.
            return _rewards[index];
        }

        #endregion
    }
}

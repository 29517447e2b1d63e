/*
 * Supplies the active quest list, owned by QuestViewController, to the quest list view and reports
 * taps back to it. ReloadData reconfigures the view with the controller's selected index and
 * whether a cell has been tapped, and OnSetupElement fills each cell from the quest at its index.
 * A tap sets the tapped flag and tells QuestViewController, which refreshes and reloads this list,
 * so from then on the list stops scrolling to the selection.
 */
using Belsavel.Core;
using Belsavel.Quests;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    public class QuestListCollectionViewController : ICollectionElementDataProvider<IQuest>, ICollectionElementCallbackSubscriber, ICollectionViewDataProvider
    {
        private QuestViewController _questViewController;
        private QuestListCollectionView _collectionView;
        
        /// <summary>
        /// Never reset once set, so it holds for the rest of this controller's life;
        /// QuestViewController makes a new controller each time its view starts showing.
        /// </summary>
        private bool _questListTapped = false;

        #region Initializations and Configuration
        public QuestListCollectionViewController(QuestListCollectionView inView, QuestViewController inController)
        {
            _collectionView = inView;
            _questViewController = inController;
        }

        public void ReloadData() {
            _collectionView.Configure(new QuestListCollectionViewConfig(){
                controller = this,
                    initialSelectionIndex = _questViewController.SelectedActiveQuestIndex,
                    questListTapped = _questListTapped
            });
        }

        private void Dismiss()
        {
            _collectionView.Cleanup();
        }
        #endregion

        #region ICollectionElementCallbackSubscriber
        public void OnCellTapped(int index)
        {
            _questListTapped = true;
            _questViewController.OnActiveQuestSelected(index);
        }

        public void OnSetupElement( ICollectionViewElement element)
        {
            QuestListItemView view = element as QuestListItemView;
            
            IQuest quest = GetElementData(element.Index);

            // Cross-promo quest icons go through LegacyImageUtils to build a thumbnail URL from
            // the file name; other quests pass the icon unchanged, and the cell decides between
            // URL and local loading.
            view.Configure(new QuestListItemViewConfig() {
                                                          controller = this,
                                                          quest = quest,
                                                          imageUrl = quest.IsCrossPromoQuest
                                                                     ? LegacyImageUtils.CrossPromoQuestThumbnailImageUrlWithFileName(quest.GetData().icon)
                                                                     : quest.GetData().icon,
                                                          newBadgeVisible = quest.IsNew
            });
        }

        public void OnCleanupElement(ICollectionViewElement element)
        {
            QuestListItemView view = element as QuestListItemView;
            view.Cleanup();
        }

        /// <summary>
        /// Count and data read the live list each time, so a reload reflects quests added or
        /// removed since the last one.
        /// </summary>
        public int GetElementsCount()
        {
            return _questViewController.ActiveQuests.Count;
        }
        #endregion

        #region ICollectionViewDataProvider
        public string GetElementName(int index)
        {
            return "QuestItemCell";
        }

        public string GetStandinName(int index)
        {
            return "----------";
        }

        /// <summary>
        /// Every cell has a fixed 170 by 170 size with no flexible width or height.
        /// </summary>
        public Size GetElementSize(int index)
        {
            return new Size(170.0f, 170.0f);
        }

        public Size GetElementMinSize(int index)
        {
            return new Size(170.0f, 170.0f);
        }

        public int GetElementFlexibleWidth(int index)
        {
            return 0;
        }

        public int GetElementFlexibleHeight(int index)
        {
            return 0;
        }
        #endregion

        /// <summary>
        /// No bounds check here: the index must lie within the current active quest count.
        /// </summary>
        public IQuest GetElementData(int index)
        {
            return _questViewController.ActiveQuests[index];
        }
    }
}

/*
 * Controls one reward cell of the mastered-business dialog. It loads the cell prefab under its
 * target row and configures the view with itself, which supplies the sprite name, count and start
 * point. Collecting starts from a tap or from the parent's CollectRewardCallback; either way the
 * cell unsubscribes, marks itself collected and launches a flying reward object. When that
 * object's view loads, the cell hides itself and reports to the parent, and when it completes, the
 * reward adds to the display value.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.Rewards;
using Belsavel.Rewards.FlyingObject;
using Belsavel.UI;
using System;

namespace Belsavel.Game
{
	public class MysteryBoxRewardCellViewController : IMysteryBoxRewardDelegate
	{
        private MasteredBusinessRewardViewController _parentController;
        private MysteryBoxRewardCellView _cellView;
        private GameObject _targetObj;
        private IReward _reward;
        private string _imageUrl;
        private int _itemQuantity;
        private Vector3 _lootDropStartPos;
        /// <summary>
        /// Keeps the flying reward to one launch even if both a tap and the parent callback arrive.
        /// </summary>
        private bool _collected;

        /// <summary>
        /// The parent trims the object pool under this same name when its dialog is dismissed.
        /// </summary>
        public static string kMysteryBoxRewardCellPrefabName = "MysteryBoxRewardCell";

		public MysteryBoxRewardCellViewController(Vector3 startPos, GameObject targetObj, IReward reward, MasteredBusinessRewardViewController parentController)
		{
            _lootDropStartPos = startPos;
            _targetObj = targetObj;
            _reward = reward;
            _parentController = parentController;
            // Subscribing in the constructor means the parent's callback reaches every cell it
            // created.
            _parentController.CollectRewardCallback += CollectReward;
		}
		
        public static void Present(MysteryBoxRewardCellViewController cellViewController)
        {
            cellViewController.ShowView();
        }

        void ShowView()
        {
            PrefabLoader.InstantiateOnObject(_targetObj, kMysteryBoxRewardCellPrefabName, (GameObject obj) => 
            {
                _cellView = obj.GetComponent<MysteryBoxRewardCellView>();
                _cellView.Configure(this);

            });
        }

        public void Dismiss()
        {
            if(_cellView != null)
            {
                _cellView.gameObject.SetActive(false);
                // The view is deactivated first, then handed back through PrefabLoader under the
                // prefab name.
                PrefabLoader.DestroyObject(_cellView.gameObject, kMysteryBoxRewardCellPrefabName, 3);
            }
            // Nulling the view makes later calls to Dismiss and OnFlyingObjectLoaded do nothing.
            _cellView = null;
        }

        void OnFlyingObjectLoaded()
        {
            // The IsHidden check lets each cell report to the parent at most once, which keeps the
            // parent's loaded count equal to its cell count.
            if(_cellView != null && _cellView.IsHidden == false)
            {
                _cellView.Hide ();
                _parentController.FlyingObjectLoaded();
            }
        }

        void ShowFlyingReward()
        {
            IFlyingUIObjectConfig config = FlyingUIObjectConfigFactoryManager.GetFactory().MakeConfig(_reward, _cellView.transform as RectTransform);
            config.prefabName = "HUDFlyingObject";
            config.viewLoadedCallback = () => OnFlyingObjectLoaded();
            // The displayed value only rises when the flying object finishes, not when it starts.
            config.completionCallback = () => { _reward.AddToDisplayValue(); };
            FlyingUIObjectViewController controller = new FlyingUIObjectViewController(config);
            FlyingUIObjectViewController.Present(controller);
        }

        void CollectReward()
        {
            // Unsubscribing before the guard leaves no subscription behind even on a repeat call;
            // removing a handler that is not attached is a no-op.
            _parentController.CollectRewardCallback -= CollectReward;
            if (_collected)
                return;
            _collected = true;
            ShowFlyingReward ();
        }

        // -------------------- interface
        public string ImageUrl {
            get {
                // This sprite name is what the cell view passes to AsyncLoadSprite.
                return _reward.DisplaySpriteName();
            }
        }

        public int Quantity {
            get {
                return _reward.Count();
            }
        }

        public Vector3 LootDropStartPos {
            get {
                return _lootDropStartPos;
            }
        }

        public void OnTapped()
        {
            CollectReward ();
        }
    }
}

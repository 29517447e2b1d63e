/*
 * Controller for one reward cell. Present instantiates the cell prefab under the configured
 * parent, and Refresh fills it from the configured reward and balloon colour. On AnimateReward, an
 * empty reward reports collection at once. A filled reward flies a HUD object from the cell's
 * reward image, hides the cell's rewards once the flyer loads, and on completion adds the reward
 * to its display value and reports collection. Configure replaces the config; Dismiss hands the
 * object back to the prefab loader.
 */
namespace Belsavel.Game
{
	using System;
	using Belsavel.Core;
	using Belsavel.Rewards;
	using Belsavel.Rewards.FlyingObject;
	using Belsavel.UI;
	using UnityEngine;

	public class TimedOrderSetRewardItemViewController : ITimedOrderSetRewardItemViewDelegate, IConfigurable<TimedOrderSetRewardItemViewControllerConfig>, IPoolableViewController
	{
		private const string kPrefabName = "BoardwalkRewardCell";
		
		private TimedOrderSetRewardItemView _view;
		private TimedOrderSetRewardItemViewControllerConfig _config;
		
		public TimedOrderSetRewardItemViewController(TimedOrderSetRewardItemViewControllerConfig config)
		{
			this._config = config;
		}
		
		public void Configure(TimedOrderSetRewardItemViewControllerConfig config)
		{
			this._config = config;
		}

		private void ShowView()
		{
			Action<GameObject> action = delegate(GameObject obj)
			{
				this._view = obj.GetComponent<TimedOrderSetRewardItemView>();
				this.Refresh();
			};
			// The view arrives in the load callback, which calls Refresh itself.
			PrefabLoader.InstantiateOnObject(this._config.ParentObject, kPrefabName, action, string.Empty, string.Empty, null);
		}

		public void Present()
		{
			this.ShowView();
		}

		public void Refresh()
		{
			// Refresh does nothing until the prefab has loaded.
			if (this._view == null)
			{
				return;
			}
			this._view.Configure(new TimedOrderSetRewardItemViewConfig
				{
					RewardAmount = this._config.Reward.Count(), 
					RewardImage = this._config.Reward.DisplaySpriteName(), 
					BalloonColor = this._config.BalloonColor, 
					IsEmpty = this.IsEmpty, 
					Delegate = this
				});
		}

		public void Dismiss()
		{
			if (this._view != null)
			{
				PrefabLoader.DestroyObject(this._view.gameObject, kPrefabName, 10, string.Empty);
				// With _view cleared, a second Dismiss and any later Refresh do nothing.
				this._view = null;
			}
		}
		
		private bool IsEmpty
		{
			get
			{
				// A count of zero or less counts as empty, matching the view's empty open
				// animation.
				return this._config.Reward.Count() <= 0;
			}
		}

		public void AnimateReward()
		{
			if (this.IsEmpty)
			{
				// RewardCollected gets true for an empty reward and false after a completed
				// flight.
				this._config.Delegate.RewardCollected(true);
				return;
			}
			IFlyingUIObjectConfig flyingUIObjectConfig = FlyingUIObjectConfigFactoryManager.GetFactory().MakeConfig(this._config.Reward, this._view.RewardRect);
			flyingUIObjectConfig.prefabName = "HUDFlyingObject";
			flyingUIObjectConfig.viewLoadedCallback = delegate
			{
				this._view.HideRewards();
			};
			flyingUIObjectConfig.completionCallback = delegate
			{
				// The display value is updated when the flyer arrives, and only then is the
				// delegate told.
				this._config.Reward.AddToDisplayValue();
				this._config.Delegate.RewardCollected(false);
			};
			FlyingUIObjectViewController.Present(new FlyingUIObjectViewController(flyingUIObjectConfig));
		}
	}
}

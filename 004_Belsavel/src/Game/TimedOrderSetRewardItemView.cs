/*
 * Balloon cell that plays an open animation when tapped and tells its delegate when the reward
 * should be collected. Awake registers state-enter callbacks on the animator adapter for the two
 * open states, and OnDestroy removes them. Entering the empty open state calls AnimateReward at
 * once. Entering the regular open state starts a timer that calls AnimateReward after
 * _autoCollectTime. Animation events drive PlayParticles and HideRewards.
 */
namespace Belsavel.Game
{
	using System.Collections;
	using Belsavel.Core;
	using Belsavel.UI;
	using UnityEngine;
	using UnityEngine.UI;

	public class TimedOrderSetRewardItemView : MonoBehaviour, IConfigurable<TimedOrderSetRewardItemViewConfig>, ICollectionViewElement
	{
		private const string kAnimatorStateOpen = "Open";
		private const string kAnimatorStateOpenEmpty = "OpenEmpty";
		
		[SerializeField]
		private Image _rewardImage;

		[SerializeField]
		private Image _balloonImage;

		[SerializeField]
		private GameObject _rewardContainer;

		[SerializeField]
		private FontController _rewardAmountLabel;

		[SerializeField]
		private ParticleSystem _particleSystem;

		[SerializeField]
		private AnimatorStateMachineAdapter _adapter;
		
		[SerializeField]
		private float _autoCollectTime = 3f;
		
		private ITimedOrderSetRewardItemViewDelegate _delegate;

		private Coroutine _autoCollectCoroutine;

		private bool _isEmpty;
		
		public RectTransform RewardRect
		{
			get
			{
				return this._rewardImage.rectTransform;
			}
		}
		
		public void Awake()
		{
			// Callbacks are keyed by the state names in the constants above.
			this._adapter.AddAnimatorStateCallback(kAnimatorStateOpen, AnimatorStateEventBitmask.StateEnter, new StateEventCallback(this.HandleOpen));
			this._adapter.AddAnimatorStateCallback(kAnimatorStateOpenEmpty, AnimatorStateEventBitmask.StateEnter, new StateEventCallback(this.HandleOpenEmpty));
		}

		public void OnDestroy()
		{
			// These new delegates have the same instance and method as those added in Awake, so
			// they compare equal and can be removed.
			this._adapter.RemoveAnimatorStateCallback(kAnimatorStateOpen, AnimatorStateEventBitmask.StateEnter, new StateEventCallback(this.HandleOpen));
			this._adapter.RemoveAnimatorStateCallback(kAnimatorStateOpenEmpty, AnimatorStateEventBitmask.StateEnter, new StateEventCallback(this.HandleOpenEmpty));
		}

		public void Configure(TimedOrderSetRewardItemViewConfig config)
		{
			this._delegate = config.Delegate;
			this._rewardImage.AsyncLoadSprite(config.RewardImage, null, true, true);
			this._balloonImage.color = config.BalloonColor;
			this._isEmpty = config.IsEmpty;

			// The amount label is optional.
			if (this._rewardAmountLabel != null)
			{
				this._rewardAmountLabel.text = string.Format("x{0}", config.RewardAmount);
			}
		}

		public int Index { get; set; }

		/// <summary>
		/// Called when balloon is pressed.
		/// </summary>
		public void OnRewardTapped()
		{
			// The same string names both the trigger and the state whose callback listens for it.
			// An empty cell therefore goes to OpenEmpty, and a filled cell goes to Open.
			string state = this._isEmpty ? kAnimatorStateOpenEmpty : kAnimatorStateOpen;
			this._adapter.SetTrigger(state);
		}

		/// <summary>
		/// Animation event.
		/// </summary>
		public void PlayParticles()
		{
			this._particleSystem.Play();
		}

		/// <summary>
		/// Animation event.
		/// </summary>
		public void HideRewards()
		{
			this._rewardContainer.SetActive(false);
		}

		private void HandleOpenEmpty()
		{
			this._delegate.AnimateReward();
		}

		private void HandleOpen()
		{
			// Entering Open again stops any pending timer first, so at most one delayed
			// AnimateReward is pending.
			if (this._autoCollectCoroutine != null)
			{
				base.StopCoroutine(this._autoCollectCoroutine);
			}
			this._autoCollectCoroutine = base.StartCoroutine(this.AutoCollect());
		}

		private IEnumerator AutoCollect()
		{
			yield return new WaitForSeconds(this._autoCollectTime);
			this._delegate.AnimateReward();
			// Cleared after firing, so a later HandleOpen does not try to stop a finished
			// coroutine.
			this._autoCollectCoroutine = null;
			yield break;
		}
	}
}

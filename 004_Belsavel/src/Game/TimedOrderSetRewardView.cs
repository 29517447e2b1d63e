/*
 * Container view for reward cells. It supplies parent objects for cell placement, random balloon
 * colours and a dismiss delay. When showing begins, it asks its delegate to present the cells.
 */
namespace Belsavel.Game
{
	using Belsavel.Core;
	using Belsavel.UI;
	using UnityEngine;
	using System;

	public class TimedOrderSetRewardView : MonoBehaviour, IConfigurable<ITimedOrderSetRewardViewDelegate>, IViewEventSubscriber, IViewShowBeginSubscriber
	{
		[SerializeField]
		private GameObject _upperRewardContainer;

		[SerializeField]
		private GameObject _lowerRewardContainer;

		[SerializeField]
		private Color[] _balloonColors;
		
		[SerializeField]
		private float _dismissDelay = 1f;

		private ITimedOrderSetRewardViewDelegate _delegate;

		private void Awake()
		{
			// GetOrAddComponent guarantees the helper exists, so OnViewShowBegin is delivered.
			this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
		}

		private void OnDestroy()
		{
			base.GetComponent<ViewShowHideHelper>().Unsubscribe(this);
		}
		
		public float DismissDelay
		{
			get
			{
				return this._dismissDelay;
			}
		}

		public Color GetRandomColor()
		{
			// The integer Random.Range excludes its upper bound, so any index from 0 to Length - 1
			// can be picked.
			return this._balloonColors[UnityEngine.Random.Range(0, this._balloonColors.Length)];
		}

		public GameObject GetRewardContainer(int index)
		{
			// Indices 0 and 1 go to the upper container and 2 and 3 to the lower. After that,
			// parity decides: 4 goes upper, 5 lower, 6 upper.
			if (index < 2)
			{
				return this._upperRewardContainer;
			}
			if (index < 4)
			{
				return this._lowerRewardContainer;
			}
			if (index % 2 == 0)
			{
				return this._upperRewardContainer;
			}
			return this._lowerRewardContainer;
		}

		public void Configure(ITimedOrderSetRewardViewDelegate inDelegate)
		{
			this._delegate = inDelegate;
		}

		public void OnViewShowBegin(GameObject view)
		{
			// Configure must have set the delegate before the view begins showing.
			this._delegate.PresentRewardCells();
		}
	}
}

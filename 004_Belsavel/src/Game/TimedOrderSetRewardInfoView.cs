/*
 * Reward info dialog view showing a quantity per tier. Tier nodes are lit and a slider is filled
 * up to the current reward tier.
 */
namespace Belsavel.Game
{
	using Belsavel.Core;
	using Belsavel.UI;
	using UnityEngine;
	using UnityEngine.UI;

	public class TimedOrderSetRewardInfoView : MonoBehaviour, IConfigurable<TimedOrderSetRewardInfoViewConfig>
	{
		[SerializeField]
		private FontController[] _quantityLabels;

		[SerializeField]
		private GameObject[] _nodes;

		[SerializeField]
		private Slider _slider;

		private ITimedOrderSetRewardInfoViewDelegate _delegate;

		public void Configure(TimedOrderSetRewardInfoViewConfig config)
		{
			this._delegate = config.Delegate;
			// The loop runs over the labels, so Quantities and _nodes need at least as many
			// entries as there are labels.
			for (int i = 0; i < this._quantityLabels.Length; i++)
			{
				this._quantityLabels[i].text = string.Format("x{0}", config.Quantities[i]);
				// Node i is active when RewardTier > i, so tier 2 lights nodes 0 and 1.
				this._nodes[i].SetActive(config.RewardTier > i);
			}
			// Tier 1 maps to 0 and the tier of the last node maps to 1. With 5 nodes, tier 3 gives
			// 2/4 = 0.5.
			this._slider.value = (float)(config.RewardTier - 1) / (float)(this._nodes.Length - 1);
		}

		public void OnClosePressed()
		{
			this._delegate.Dismiss();
		}
	}
}

/*
 * Repair dialog view that shows the repair time and, when there is one, the repair cost. Its close
 * and build buttons forward to the delegate.
 */
namespace Belsavel.Game
{
	using System;
	using Belsavel.Core;
	using Belsavel.Currency;
	using Belsavel.UI;
	using UnityEngine;

	public class TimedOrderSetRepairView : MonoBehaviour, IConfigurable<TimedOrderSetRepairViewConfig>
	{
		[SerializeField]
		private FontController _repairTimeLabel;

		[SerializeField]
		private FontController _repairCostLabel;

		[SerializeField]
		private GameObject _repairCostContainer;

		private ITimedOrderSetRepairViewDelegate _delegate;

		public void Configure(TimedOrderSetRepairViewConfig config)
		{
			this._delegate = config.Delegate;
			// The int cast drops any fraction, so 90.7 seconds is formatted as 90.
			this._repairTimeLabel.text = TimeUtils.FormatInShortHMS((int)config.RepairTime);
			
			// A cost of zero or less hides the whole cost container instead of showing a zero
			// amount.
			if (config.RepairCost > 0)
			{
				this._repairCostContainer.SetActive(true);
				this._repairCostLabel.text = Singleton<CurrencyManager>.Instance.FormatCurrencyString(config.RepairCost);
			}
			else
			{
				this._repairCostContainer.SetActive(false);
			}
		}

		public void ClosePressed()
		{
			this._delegate.HandleClosePressed();
		}

		public void BuildPressed()
		{
			this._delegate.HandleBuildPressed();
		}
	}
}

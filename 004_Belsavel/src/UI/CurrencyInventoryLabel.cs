/*
 * Shows the player's amount of one configured currency as text on a FontController label. It fills
 * the label in Start, then refreshes whenever currencies change or a game context update includes
 * the currency list. The component removes itself when it has no label or when the currency lookup
 * returns id 0.
 */
using System.Collections.Generic;
using Belsavel.Core.GameContext;
using Belsavel.Currency;
using UnityEngine;

namespace Belsavel.UI
{
	public class CurrencyInventoryLabel : MonoBehaviour
	{
		[SerializeField]
		int _currencyId;

		[SerializeField]
		FontController _fontController;

		void Awake()
		{
			if (_fontController == null)
			{
				Destroy(this);
				return;
			}
		}

		void Start()
		{
			Refresh();
			AddEventListeners();
		}

		void OnDestroy()
		{
			// Removing a handler that was never added does nothing, so this is harmless even if
			// Start never ran.
			RemoveEventListeners();
		}

		void AddEventListeners()
		{
			CurrencyManager.UserCurrencyChanged += HandleUserCurrencyChanged;
			GameContextController.OnGameContextUpdated += HandleOnGameContextUpdated;
		}

		void RemoveEventListeners()
		{
			CurrencyManager.UserCurrencyChanged -= HandleUserCurrencyChanged;
			GameContextController.OnGameContextUpdated -= HandleOnGameContextUpdated;
		}

		void HandleUserCurrencyChanged()
		{
			Refresh();
		}

		void HandleOnGameContextUpdated(Dictionary<string, object> updatedKeys)
		{
			if (!updatedKeys.ContainsKey("UserCurrencyList")) return;
			Refresh();
		}

		void Refresh()
		{
			ICurrency currency = Singleton<CurrencyManager>.Instance.GetCurrency(_currencyId);
			// An id of 0 means no currency matched, so the label shows "0" and this component is
			// removed so it stops refreshing.
			if (currency.CurrencyId == 0)
			{
				_fontController.text = "0";
				Destroy(this);
				return;
			}
			
			ICurrencyAmount userCurrency = Singleton<CurrencyManager>.Instance.GetUserCurrency(_currencyId);
			_fontController.text = userCurrency.Amount.ToString();
		}
	}
}

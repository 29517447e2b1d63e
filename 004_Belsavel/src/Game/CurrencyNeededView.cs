/*
 * A config object carries the texts, an amount, an image path and the controller. Configure copies
 * these onto the serialized labels and image and keeps the controller for the button handler.
 * Configure must run before OnGoToCurrenySourcePressed, because _controller is only assigned
 * there.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine.UI;
using UnityEngine;

namespace Belsavel.Game
{
	public class CurrencyNeededViewConfig
	{
		public CurrencyNeededViewController controller;
		public string headerText;
		public string bodyText;
		public long amount;
		public string actionText;
		public string currencyImagePath;
	}

	public class CurrencyNeededView : MonoBehaviour, IConfigurable<CurrencyNeededViewConfig>
	{
		[SerializeField]
		FontController
			_headerLabel;

		[SerializeField]
		FontController
			_bodyLabel;

		[SerializeField]
		FontController
			_amountLabel;

		[SerializeField]
		FontController
			_actionLabel;

		[SerializeField]
		Image
			_currencyImage;
		
		CurrencyNeededViewController _controller;

		public void Configure(CurrencyNeededViewConfig config)
		{
			_controller = config.controller;
			_headerLabel.text = config.headerText;
			_bodyLabel.text = config.bodyText;
			// "n0" formats with group separators and no decimals; for example, 1234567 shows as
			// 1,234,567 under an English culture.
			_amountLabel.text = config.amount.ToString ("n0");
			_actionLabel.text = config.actionText;
			_currencyImage.AsyncLoadSprite(config.currencyImagePath);
		}

		public void OnGoToCurrenySourcePressed()
		{
			// Forwards the button press to the controller stored by Configure.
			_controller.GoToCurrencySource();
		}
	}
}

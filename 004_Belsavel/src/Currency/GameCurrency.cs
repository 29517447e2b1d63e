/*
 * Read-only view of one currency definition whose id, name, display image and source item id come
 * straight from the wrapped message, so calling Configure with a new message changes every
 * property at once.
 */
using Belsavel.Core;

namespace Belsavel.Currency
{
	public class GameCurrency : ICurrency, IConfigurable<GameCurrencyMessage>
	{
		GameCurrencyMessage _message;

		public GameCurrency (GameCurrencyMessage data)
		{
			Configure (data);
		}

		#region ICurrency implementation
		public int
		CurrencyId
		{
			get {
				return _message.currencyId;
			}
		}

		public string
		Name
		{
			get {
				return _message.name;
			}
		}

		public string
		Thumbnail
		{
			get {
				return _message.displayImage;
			}
		}

		public int
		SourceItemId
		{
			get {
				return _message.sourceItemId;
			}
		}
		#endregion

		public void
		Configure (GameCurrencyMessage message)
		{
			_message = message;
		}
	}
}

namespace Belsavel.Currency
{
	/// <summary>
	/// Holds the converter the game prices time with; the start sets it.
	/// </summary>
	public static class CurrencyConverterFactory
	{
		private static ICurrencyConverter _converter;

		public static ICurrencyConverter GetFactory()
		{
			return _converter;
		}

		public static void SetFactory(ICurrencyConverter converter)
		{
			_converter = converter;
		}
	}
}

namespace Belsavel.Currency
{
	/// <summary>
	/// Holds the converter the game prices time with; the start sets it.
	/// </summary>
	public static class CurrencyConverterFactory
	{
		private static ICurrencyConverter _converter;

		public static ICurrencyConverter GetConverter()
		{
			return _converter;
		}

		public static void SetConverter(ICurrencyConverter converter)
		{
			_converter = converter;
		}
	}
}

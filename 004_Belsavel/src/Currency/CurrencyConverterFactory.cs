using System;

namespace Belsavel.Currency
{
	/// <summary>
	/// Converts times and amounts into currency costs.
	/// </summary>
	public class CurrencyConverterFactory
	{
		private static readonly CurrencyConverterFactory _factory = new CurrencyConverterFactory();

		public static CurrencyConverterFactory GetFactory()
		{
			return _factory;
		}

		/// <summary>
		/// The share of the full cost for the time still left of maturity, rounded up and never
		/// below minimumCost while time is left; nothing once it has run out. E.g. cost 10 with 30
		/// of 120 seconds left gives 3.
		/// </summary>
		public int ProratedFertilizeCost(int maturity, int cost, int timeLeft, int minimumCost)
		{
			if (timeLeft <= 0 || maturity <= 0)
			{
				return 0;
			}
			int prorated = (int)Math.Ceiling((double)cost * Math.Min(timeLeft, maturity) / maturity);
			return Math.Max(minimumCost, prorated);
		}
	}
}

namespace Belsavel.CurrencyShop
{
    /// <summary>
    /// A currency shop package as the game's package message holds it.
    /// </summary>
    public interface ICoinPackageMessage
    {
        CoinPackageMessage BaseCoinPackage { get; }
    }
}

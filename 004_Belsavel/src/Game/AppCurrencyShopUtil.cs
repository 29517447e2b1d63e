/*
 * Picks a shop item's image: the item's own Image when set, otherwise a gem or coin icon numbered
 * from the 1-based index, so index 2 with a favor reward gives iap_gem_3.png.
 */
using UnityEngine;
using Belsavel.Game;
using Belsavel.CurrencyShop;
using Belsavel.Shop;
using Belsavel.UI;


namespace Belsavel.Game
{
    public static class AppCurrencyShopUtil
    {
        public static string GetCurrencyImagePath(ICurrencyShopItem item, int index)
        {
        if (!string.IsNullOrEmpty(item.Image))
        {
            return item.Image;
        }
        else if (item.RewardType == Currency.CurrencyType.Favor)
        {
            return string.Format("iap_gem_{0}.png", (index + 1).ToString());
        }
        else
        {
            return string.Format("iap_coin_{0}.png", (index + 1).ToString());
        }
        }
    }
}

// Stand-in for the platform's billing service (the app store): it lists the products on sale,
// read from data/store/products.json, and answers purchases. No payment can be made here, so every
// purchase answers Unpaid; only a test's own call to AnswerNextPurchase makes one purchase answer
// otherwise.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Belsavel.Shop;

namespace Belsavel.Stubs
{
    public enum PurchaseResult
    {
        Unpaid,
        Paid,
        Cancelled
    }

    public static class BillingService
    {
        /// <summary>
        /// The products the store lists, in the shape of the store product message.
        /// </summary>
        public static string ProductsFile = Path.Combine(AppContext.BaseDirectory, "data", "store", "products.json");

        private static PurchaseResult? _nextAnswer;

        public static StoreProductMessage[] ListProducts()
        {
            return JsonSerializer.Deserialize<StoreProductMessage[]>(File.ReadAllText(ProductsFile), new JsonSerializerOptions { IncludeFields = true });
        }

        /// <summary>
        /// Unpaid, unless a test asked for another answer; a product the store does not list is
        /// never paid.
        /// </summary>
        public static PurchaseResult Purchase(string productId)
        {
            PurchaseResult answer = _nextAnswer ?? PurchaseResult.Unpaid;
            _nextAnswer = null;
            return ListProducts().Any(product => product.productId == productId) ? answer : PurchaseResult.Unpaid;
        }

        /// <summary>
        /// For tests: the next purchase answers this once; the ones after it answer Unpaid again.
        /// </summary>
        public static void AnswerNextPurchase(PurchaseResult answer)
        {
            _nextAnswer = answer;
        }
    }
}

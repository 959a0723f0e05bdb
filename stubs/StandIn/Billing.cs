// Stand-in host switch for the billing service (not Unity's): whether the store takes payment, and the price strings it shows.
using System.Collections.Generic;

namespace StandIn
{
    public static class Billing
    {
        // False unless a test's own call sets it: every purchase then fails as unpaid (PaymentDeclined).
        public static bool Pays;
        private static readonly Dictionary<string, string> s_prices = new Dictionary<string, string>();

        // Price string shown for a product from the next UnityPurchasing.Initialize on; none set = "".
        public static void SetPrice(string productId, string localizedPrice) { s_prices[productId] = localizedPrice; }

        internal static string PriceOf(string productId)
        {
            string price;
            return s_prices.TryGetValue(productId, out price) ? price : "";
        }

        internal static void Reset()
        {
            Pays = false;
            s_prices.Clear();
        }
    }
}

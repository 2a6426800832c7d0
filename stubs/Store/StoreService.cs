// Stand-in for the app store's billing service: a purchase is answered unpaid, unless a test has paid for that
// product first.
using System;
using System.Collections.Generic;

namespace Store
{
    public static class StoreService
    {
        private static readonly List<string> paidOrders = new List<string>();

        // Answers at once: paid if an order for the product was paid (and takes that order), else unpaid.
        public static void Purchase(string productId, Action<bool> onResult)
        {
            bool paid = paidOrders.Remove(productId);
            onResult?.Invoke(paid);
        }

        // Only a test calls this: the next purchase of productId is paid.
        public static void Pay(string productId)
        {
            paidOrders.Add(productId);
        }
    }
}

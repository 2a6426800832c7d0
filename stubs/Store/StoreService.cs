// Stand-in for the app store's billing service: a purchase is answered unpaid, unless a test has paid for that
// product first; a paid order that no purchase took is handed over as unfinished.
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

        // Hands over every paid order not yet taken (paid while the game was not there to receive it), once.
        public static void Restore(Action<string> onPaid)
        {
            string[] orders = paidOrders.ToArray();
            paidOrders.Clear();
            foreach (string productId in orders)
            {
                onPaid(productId);
            }
        }

        // Only a test calls this: an order for productId is paid; the next purchase of it takes the order.
        public static void Pay(string productId)
        {
            paidOrders.Add(productId);
        }
    }
}

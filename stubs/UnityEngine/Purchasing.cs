// Stand-in for the app store's billing: answers unpaid unless a test's own call marked the product paid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        static readonly List<string> paidProductIds = new List<string>();

        public static void Buy(string productId, Action<bool> onAnswered)
        {
            bool isPaid = paidProductIds.Contains(productId);
            Debug.Log("[Store] purchase of " + productId + (isPaid ? " paid" : " failed"));
            onAnswered(isPaid);
        }

        public static void Restore(Action<string[]> onAnswered)
        {
            Debug.Log("[Store] restore found " + paidProductIds.Count + " paid product(s)");
            onAnswered(paidProductIds.ToArray());
        }

        /// <summary>For tests: the store answers this product paid until Reset.</summary>
        public static void MarkPaidForTest(string productId)
        {
            paidProductIds.Add(productId);
        }

        /// <summary>For tests: no product paid.</summary>
        public static void Reset()
        {
            paidProductIds.Clear();
        }
    }
}

// Stand-in for the billing service: every purchase answers unpaid and a restore finds nothing, a frame later;
// only a test's own TestMarkOwned call makes a product owned (until Host.Reset).
using System;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        /// Answers (productId, paid) a frame later; paid only for a product a test marked owned.
        public static void Buy(string productId, Action<string, bool> onResult)
        {
            bool paid = IsOwned(productId);
            Console.WriteLine("[Billing] purchase " + productId + ": " + (paid ? "owned" : "unpaid"));
            ServiceStandIn.Later(() => onResult?.Invoke(productId, paid));
        }
        /// Answers a frame later whether anything is owned.
        public static void Restore(Action<bool> onResult)
        {
            bool any = ServiceStandIn.Peek?.owned.Count > 0;
            Console.WriteLine("[Billing] restore: " + (any ? "owned" : "nothing owned"));
            ServiceStandIn.Later(() => onResult?.Invoke(any));
        }
        public static bool IsOwned(string productId) => ServiceStandIn.Peek?.owned.Contains(productId) == true;
        /// For tests only.
        public static void TestMarkOwned(string productId) => ServiceStandIn.I.owned.Add(productId);
    }
}

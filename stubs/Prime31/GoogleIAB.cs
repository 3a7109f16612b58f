// Stand-in for the Prime31 Google In-App Billing plug-in (billing service). It answers unpaid: a
// purchase fails unless a test's own call has set paymentAccepted; a product is owned only when a
// test has added it to ownedProducts or a paid purchase has.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
    public class GooglePurchase
    {
        public string productId;
    }

    public class GoogleSkuInfo
    {
        public string productId;
    }

    public static class GoogleIABManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string, int> purchaseFailedEvent;
        public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        internal static void Inventory(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
        {
            queryInventorySucceededEvent?.Invoke(purchases, skus);
        }

        internal static void InventoryFailed(string error)
        {
            queryInventoryFailedEvent?.Invoke(error);
        }

        internal static void Purchased(GooglePurchase purchase)
        {
            purchaseSucceededEvent?.Invoke(purchase);
        }

        internal static void PurchaseFailed(string error)
        {
            purchaseFailedEvent?.Invoke(error, 1);
        }
    }

    public static class GoogleIAB
    {
        public static string publicKey;
        public static readonly List<string> ownedProducts = new List<string>();
        public static bool paymentAccepted;
        public static bool queryFails;

        public static void init(string publicKey)
        {
            GoogleIAB.publicKey = publicKey;
        }

        /// <summary>
        /// Here, and in purchaseProduct, the result event fires inside the call before it returns;
        /// the real plug-in raises it later, once the billing service answers.
        /// </summary>
        public static void queryInventory(string[] skus)
        {
            if (queryFails)
            {
                GoogleIABManager.InventoryFailed("billing service unavailable");
                return;
            }
            var owned = ownedProducts.Where(skus.Contains).Select(id => new GooglePurchase { productId = id }).ToList();
            GoogleIABManager.Inventory(owned, skus.Select(id => new GoogleSkuInfo { productId = id }).ToList());
        }

        public static void purchaseProduct(string sku)
        {
            Debug.Log("[billing] purchase of " + sku + (paymentAccepted ? " paid" : " not paid"));
            if (!paymentAccepted)
            {
                GoogleIABManager.PurchaseFailed("payment declined");
                return;
            }
            ownedProducts.Add(sku);
            GoogleIABManager.Purchased(new GooglePurchase { productId = sku });
        }
    }
}

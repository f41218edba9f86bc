// Stand-in for EasyMobile's IAPManager and IAPProduct: there is no store here, so a purchase fails on the
// next frame and nothing is owned; a restore re-raises PurchaseCompleted for each owned product.
// Test hook: IAPManager.ApproveNextPurchase(): the next Purchase succeeds and the product becomes owned.
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace EasyMobile
{
    public class IAPProduct
    {
        public string Name { get; private set; }

        internal IAPProduct(string name)
        {
            Name = name;
        }
    }

    public static class IAPManager
    {
        /// <summary>
        /// Only these two products exist here, holding just a name; EasyMobile builds its catalogue
        /// from its settings, with an id, type and price per product.
        /// </summary>
        static readonly IAPProduct[] products = { new IAPProduct("NoAds"), new IAPProduct("AllSkills") };
        /// <summary>
        /// Ownership is kept only in memory, so it is lost when the app restarts.
        /// </summary>
        static readonly HashSet<string> ownedProducts = new HashSet<string>();
        static bool nextPurchaseApproved;

        public static event Action<IAPProduct> PurchaseCompleted;
        public static event Action<IAPProduct> PurchaseFailed;
        public static event Action RestoreCompleted;
        /// <summary>
        /// RestoreFailed is never raised here: a restore always completes.
        /// </summary>
        public static event Action RestoreFailed;

        public static void ApproveNextPurchase()
        {
            nextPurchaseApproved = true;
        }

        public static IAPProduct GetIAPProductByName(string productName)
        {
            foreach (IAPProduct product in products)
            {
                if (product.Name == productName)
                {
                    return product;
                }
            }
            return null;
        }

        public static bool IsProductOwned(string productName)
        {
            return ownedProducts.Contains(productName);
        }

        public static void Purchase(string productName)
        {
            IAPProduct product = GetIAPProductByName(productName);
            bool approved = nextPurchaseApproved && product != null;
            nextPurchaseApproved = false;
            if (!approved)
            {
                Debug.Log("IAPManager: purchase of " + productName + " failed, billing answered unpaid");
                DOVirtual.DelayedCall(0, () =>
                {
                    if (PurchaseFailed != null)
                    {
                        PurchaseFailed(product);
                    }
                });
                return;
            }

            Debug.Log("IAPManager: purchase of " + productName + " approved");
            DOVirtual.DelayedCall(0, () =>
            {
                ownedProducts.Add(productName);
                if (PurchaseCompleted != null)
                {
                    PurchaseCompleted(product);
                }
            });
        }

        public static void RestorePurchases()
        {
            Debug.Log("IAPManager: restoring purchases, " + ownedProducts.Count + " owned");
            DOVirtual.DelayedCall(0, () =>
            {
                foreach (IAPProduct product in products)
                {
                    if (IsProductOwned(product.Name) && PurchaseCompleted != null)
                    {
                        PurchaseCompleted(product);
                    }
                }
                if (RestoreCompleted != null)
                {
                    RestoreCompleted();
                }
            });
        }
    }
}

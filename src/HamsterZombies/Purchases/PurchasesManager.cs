/*
 * Builds the store configuration from the given products and starts initialization with this
 * object as the listener, so every later store result arrives through the methods here.
 * Initialization and purchase failures are only logged.
 */
using HamsterZombies.Common;
using HamsterZombies.Model;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace HamsterZombies.Purchases
{
    /// <summary>
    /// Registers the products with the store and listens to it. Only "no_ads" has an effect;
    /// other purchases are logged.
    /// </summary>
    public class PurchasesManager : IStoreListener
    {
        /// <summary>
        /// Null until the store calls OnInitialized, and stays null if initialization fails.
        /// </summary>
        public IExtensionProvider ExtensionProvider { get; private set; }

        public PurchasesManager(List<ProductInfo> products)
        {
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var product in products)
            {
                // Each product's Key becomes the store id that ProcessPurchase later compares
                // against.
                builder.AddProduct(product.Key, product.ProductType);
            }
            UnityPurchasing.Initialize(this, builder);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            ExtensionProvider = extensions;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("Store initialization failed: " + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            var id = e.purchasedProduct.definition.id;
            if (id == "no_ads")
            {
                // The in-memory flag and the saved preference are both cleared, so they agree.
                PlayerState.ShowAds = false;
                PlayerPrefs.SetInt(Consts.ShowAdsKey, 0);
            }
            Debug.Log("Purchased: " + id);
            // Complete tells the store this purchase is finished, and it is returned for every id,
            // known or not, so no purchase is left pending.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            Debug.Log("Purchase failed: " + product.definition.id + ", " + reason);
        }
    }
}

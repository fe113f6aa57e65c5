// Stand-in for the app store (UnityEngine.Purchasing): answers unpaid -- products registered, none owned, purchases fail, restores find nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum PurchaseProcessingResult { Complete, Pending }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class ProductDefinition
    {
        public string id { get; }
        internal ProductDefinition(string id) { this.id = id; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        internal Product(string id) { definition = new ProductDefinition(id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> productIds = new List<string>();
        /// <summary>
        /// The module is ignored, while Unity IAP uses it to choose the store implementation.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
        /// <summary>
        /// Only the id is kept and the product type is dropped, while Unity IAP stores the type in
        /// the product definition.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type) { productIds.Add(id); return this; }
    }

    public static class UnityPurchasing
    {
        private static Store store;

        // Initialises at once: every product registered, none owned.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            store = new Store(builder.productIds.Select(id => new Product(id)).ToArray(), listener);
            Debug.Log("Store initialised with " + store.products.Length + " products, none owned");
            // The listener is called before Initialize returns, whereas Unity IAP initializes
            // asynchronously and calls back later.
            listener.OnInitialized(store, store);
        }

        // Test hook, the only way the store reports a purchase: hands a registered product to the last initialised listener.
        public static PurchaseProcessingResult ReportPurchase(string productId)
        {
            return store.listener.ProcessPurchase(new PurchaseEventArgs(store.Find(productId)));
        }

        private class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            public readonly Product[] products;
            public readonly IStoreListener listener;
            public Store(Product[] products, IStoreListener listener) { this.products = products; this.listener = listener; }
            public Product Find(string id) => products.First(p => p.definition.id == id);

            public void InitiatePurchase(string productId)
            {
                Debug.Log("Store: purchase of " + productId + " declined");
                listener.OnPurchaseFailed(Find(productId), PurchaseFailureReason.PaymentDeclined);
            }

            public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

            public void RestoreTransactions(Action<bool> callback)
            {
                Debug.Log("Store: restore found nothing");
                callback(true);
            }
        }
    }
}

// Stands in for the Unity IAP store (UnityEngine.Purchasing): it initialises with the products it is given,
// each with a made-up local price, and answers every purchase unpaid unless a test sets UnityPurchasing.Paid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class MacAppStore
    {
        public const string Name = "MacAppStore";
    }

    public enum ProductType
    {
        Consumable
    }

    // The stand-in never fails to initialise, so no reason is ever given.
    public enum InitializationFailureReason
    {
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> storeToId = new Dictionary<string, string>();

        public void Add(string id, string store) { storeToId[store] = id; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return storeToId.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        private ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// storeIDs is ignored here; Unity uses it to find the product under each store's own ID.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public readonly string id;
        public readonly ProductType type;

        internal ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
    }

    public class ProductMetadata
    {
        public readonly decimal localizedPrice;
        public readonly string localizedPriceString;

        internal ProductMetadata(decimal price)
        {
            localizedPrice = price;
            localizedPriceString = "$" + price.ToString("0.00", CultureInfo.InvariantCulture);
        }
    }

    public class Product
    {
        public readonly ProductDefinition definition;
        public readonly ProductMetadata metadata;
        /// <summary>
        /// Always true here; Unity reports false for a product the store does not offer.
        /// </summary>
        public bool availableToPurchase { get { return true; } }

        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }
    }

    public class ProductCollection
    {
        private readonly Product[] products;

        internal ProductCollection(Product[] products) { this.products = products; }

        public Product[] all { get { return products; } }
        public Product WithID(string id) { return products.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public readonly Product purchasedProduct;

        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public static class UnityPurchasing
    {
        // Set only by tests: makes every purchase succeed. Nothing else sets it.
        public static bool Paid;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Made-up prices: 0.99, 1.99, 2.99, ... in product order.
            var products = builder.products.Select((d, i) => new Product(d, new ProductMetadata(i + 0.99m))).ToArray();
            Debug.Log("[store] initialised with " + products.Length + " products");
            // The listener hears back before Initialize returns; Unity reports the outcome later,
            // once the store answers.
            listener.OnInitialized(new StoreController(listener, new ProductCollection(products)), new ExtensionProvider());
        }

        private class StoreController : IStoreController
        {
            private readonly IStoreListener listener;

            public StoreController(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(Product product)
            {
                if (Paid)
                {
                    Debug.Log("[store] purchase of " + product.definition.id + " paid");
                    // The returned PurchaseProcessingResult is ignored; Unity keeps a purchase
                    // answered with Pending and delivers it again until it is confirmed.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    Debug.Log("[store] purchase of " + product.definition.id + " for " + product.metadata.localizedPriceString + " not paid: " + PurchaseFailureReason.PaymentDeclined);
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }
        }

        private class ExtensionProvider : IExtensionProvider, IAppleExtensions
        {
            public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

            public void RestoreTransactions(Action<bool> callback)
            {
                Debug.Log("[store] restore transactions: no store account, nothing restored");
                callback(false);
            }
        }
    }
}

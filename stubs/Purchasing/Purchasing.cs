// Stand-in for Unity IAP (UnityEngine.Purchasing): products initialise on the next frame with prices from a fixed
// table by product order; every purchase answers unpaid (OnPurchaseFailed, PaymentDeclined) unless a test itself
// called UnityPurchasing.TestApprovePurchase for that product.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using SdkStandIns;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule
    {
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    // Store-specific product ids: id per store name.
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> _byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var store in stores)
            {
                _byStore[store] = id;
            }
        }

        internal string For(string store)
        {
            string id;
            return _byStore.TryGetValue(store, out id) ? id : null;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return _byStore.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule Module = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return Module;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            // The given modules are ignored, while Unity IAP builds its configuration from them;
            // here AddProduct picks the store from Application.platform instead.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string store = Application.platform == RuntimePlatform.Android ? GooglePlay.Name
                : Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer ? AppleAppStore.Name
                : null;
            string storeId = store != null && storeIDs != null ? storeIDs.For(store) : null;
            Products.Add(new ProductDefinition(id, storeId ?? id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }

        public bool hasReceipt
        {
            get { return !string.IsNullOrEmpty(receipt); }
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> _products;

        internal ProductCollection(List<Product> products)
        {
            _products = products;
        }

        public Product[] all
        {
            get { return _products.ToArray(); }
        }

        public Product WithID(string id)
        {
            return _products.Find(p => p.definition.id == id) ?? _products.Find(p => p.definition.storeSpecificId == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public interface IStoreListener
    {
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public static class UnityPurchasing
    {
        private static readonly decimal[] Prices = { 0.99m, 1.99m, 2.99m, 4.99m, 9.99m, 19.99m, 49.99m, 99.99m };
        private static readonly Dictionary<string, int> Approved = new Dictionary<string, int>();
        private static int _transactions;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Debug.Log("[IAP] Initialize " + builder.Products.Count + " products");
            var products = new List<Product>();
            for (int i = 0; i < builder.Products.Count; i++)
            {
                var definition = builder.Products[i];
                // Prices come from this table by product order, with the last entry repeating past
                // eight products, so the ninth and tenth products both cost 99.99; Unity IAP takes
                // price, title and description from the store.
                decimal price = Prices[Math.Min(i, Prices.Length - 1)];
                products.Add(new Product(definition, new ProductMetadata
                {
                    localizedPrice = price,
                    localizedPriceString = "$" + price.ToString("0.00", CultureInfo.InvariantCulture),
                    isoCurrencyCode = "USD",
                    localizedTitle = definition.id,
                    localizedDescription = string.Empty
                }));
            }
            var store = new StandInStore(listener, products);
            SdkRunner.Later(() => listener.OnInitialized(store, store));
        }

        // Test hook, never reached from game code, settings or files: the next purchase of this product
        // (definition id) is paid and goes to ProcessPurchase instead of OnPurchaseFailed.
        public static void TestApprovePurchase(string productId)
        {
            int count;
            Approved.TryGetValue(productId, out count);
            Approved[productId] = count + 1;
        }

        internal static bool TakeApproval(string productId)
        {
            int count;
            if (!Approved.TryGetValue(productId, out count) || count <= 0)
            {
                return false;
            }
            Approved[productId] = count - 1;
            return true;
        }

        internal static string NextTransaction()
        {
            return "T" + (++_transactions).ToString("D6");
        }
    }

    internal sealed class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener _listener;

        public StandInStore(IStoreListener listener, List<Product> products)
        {
            _listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product)
        {
            if (product == null)
            {
                Debug.Log("[IAP] InitiatePurchase of no product");
                return;
            }
            string id = product.definition.id;
            if (UnityPurchasing.TakeApproval(id))
            {
                Debug.Log("[IAP] InitiatePurchase " + id + ": approved by the test");
                SdkRunner.Later(() =>
                {
                    product.transactionID = UnityPurchasing.NextTransaction();
                    // The receipt keeps Unity IAP's Store/TransactionID/Payload shape, but its
                    // Payload is the product id, not a store receipt.
                    product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"" + id + "\"}";
                    // The returned PurchaseProcessingResult is ignored, so a Pending purchase is
                    // neither kept nor delivered again, while Unity IAP holds it until it is
                    // confirmed.
                    _listener.ProcessPurchase(new PurchaseEventArgs(product));
                });
            }
            else
            {
                Debug.Log("[IAP] InitiatePurchase " + id + ": declined (unpaid)");
                SdkRunner.Later(() => _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
            }
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T extension ? extension : default(T);
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("[IAP] RestoreTransactions: nothing to restore");
            // This reports success without replaying any purchase, while Unity IAP's restore sends
            // earlier non-consumable purchases to ProcessPurchase again before calling back.
            if (callback != null)
            {
                SdkRunner.Later(() => callback(true));
            }
        }
    }
}

// Stand-in for Unity IAP (UnityEngine.Purchasing) and the store behind it: a billing stand-in.
// Its catalogue (StandInStore.Prices) is the store console's list of products and prices. It
// answers every purchase unpaid (StandInStore.Failure); only a test's own call may set Paid.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public static class StandInStore
    {
        public static readonly Dictionary<string, decimal> Prices = new Dictionary<string, decimal>();
        public static string Currency = "USD";
        public static bool Paid;
        public static PurchaseFailureReason Failure = PurchaseFailureReason.PaymentDeclined;
    }

    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }

    /// <summary>A product's id in each store. The stand-in store sells by the product's own id.</summary>
    public class IDs
    {
        public void Add(string id, params string[] stores) { }
    }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    public class ProductMetadata
    {
        public string localizedPriceString;
        public decimal localizedPrice;
        public string isoCurrencyCode;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public string transactionID;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Loads the products that the stand-in's catalogue sells and reports to the listener.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // The listener is called before Initialize returns; Unity IAP reports to it
            // asynchronously, once the store has answered.
            var controller = new Controller { listener = listener };
            foreach (var definition in builder.products.Where(d => StandInStore.Prices.ContainsKey(d.id)))
            {
                decimal price = StandInStore.Prices[definition.id];
                // The price string here is always the invariant two-decimal price plus the
                // currency code, e.g. 4.99 gives "4.99 USD", where Unity IAP takes the store's own
                // localized string.
                controller.products.all.Add(new Product
                {
                    definition = definition,
                    metadata = new ProductMetadata
                    {
                        localizedPrice = price,
                        isoCurrencyCode = StandInStore.Currency,
                        localizedPriceString = price.ToString("0.00", CultureInfo.InvariantCulture) + " " + StandInStore.Currency,
                    },
                });
            }
            // Success passes null for the extension provider, where Unity IAP passes the store's
            // extensions.
            if (controller.products.all.Count == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
            else listener.OnInitialized(controller, null);
        }

        class Controller : IStoreController
        {
            internal IStoreListener listener;
            readonly ProductCollection collection = new ProductCollection();

            public ProductCollection products { get { return collection; } }

            public void InitiatePurchase(string productId)
            {
                var product = products.WithID(productId);
                if (!StandInStore.Paid) listener.OnPurchaseFailed(product, StandInStore.Failure);
                else
                {
                    product.transactionID = Guid.NewGuid().ToString("N");
                    // The returned result is ignored, so a Pending purchase is never delivered
                    // again, unlike Unity IAP, which keeps it pending until it is confirmed.
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                }
            }
        }
    }
}

/*
 * Registers each serialized product with Unity Purchasing on Start and keeps the controller that
 * OnInitialized hands back. TryGetProduct returns false until that has happened. Awake stores the
 * instance in the static Store field. Purchase results go out through the two static events after
 * the store's product id is mapped back to its IAPProductKey.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace GameEngine.Billing
{
    /// <summary>
    /// Sells the scene's products through Unity Purchasing and reports each purchase to the store
    /// screen.
    /// </summary>
    public class IAPManager : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Both events start with an empty delegate, so raising them with no subscribers does not
        /// throw.
        /// </summary>
        public static event Action<IAPProduct> OnIAPSuccess = delegate { };
        public static event Action<string, string> OnIAPFailed = delegate { };

        public static IAPManager Store;

        [SerializeField]
        private IAPProductKey[] products;

        private IStoreController controller;

        void Awake()
        {
            Store = this;
        }

        void Start()
        {
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var product in products)
            {
                // Adds each product under its key, with its per-store ids from GetStoreKeys.
                builder.AddProduct(product.key, product.type, product.GetStoreKeys());
            }
            UnityPurchasing.Initialize(this, builder);
        }

        /// <summary>
        /// False until the store has loaded the product of that name.
        /// </summary>
        public bool TryGetProduct(string name, out IAPProduct product)
        {
            // Matches the product by name, such as bombs50, then looks up the store product by its
            // key. A null controller or an unknown name gives false and a default product.
            var key = Array.Find(products, p => p.name == name);
            var storeProduct = controller == null || key == null ? null : controller.products.WithID(key.key);
            product = storeProduct == null ? default(IAPProduct) : ToProduct(key, storeProduct);
            return storeProduct != null;
        }

        public void PurchaseByName(string name)
        {
            // Starts the purchase of the named product's key; the outcome arrives through
            // ProcessPurchase or OnPurchaseFailed.
            controller.InitiatePurchase(Array.Find(products, p => p.name == name).key);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            this.controller = controller;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("IAP initialization failed: " + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            var key = Array.Find(products, p => p.key == e.purchasedProduct.definition.id);
            OnIAPSuccess(ToProduct(key, e.purchasedProduct));
            // Complete tells Unity Purchasing the purchase has been handled, so it is not
            // delivered again.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            // The first argument is the reason's name, and the second is a readable message.
            OnIAPFailed(reason.ToString(), "The purchase of " + product.definition.id + " failed: " + reason + ".");
        }

        private static IAPProduct ToProduct(IAPProductKey key, Product product)
        {
            // Sets purchased to true whenever the store product carries a transaction id.
            return new IAPProduct
            {
                name = key.name,
                key = key.key,
                storeKey = product.definition.id,
                price = product.metadata.localizedPrice,
                iso = product.metadata.isoCurrencyCode,
                priceString = product.metadata.localizedPriceString,
                value = key.value,
                tag = key.tag,
                purchased = product.transactionID != null,
                transactionID = product.transactionID,
            };
        }
    }
}

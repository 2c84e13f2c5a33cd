// Stand-in for the in-app billing SDK: a local store that knows the configured products.
// The store always answers UNPAID (OnPurchaseFailed with PaymentDeclined); only a test's own call
// to UnityPurchasing.PayNextPurchaseForTest() makes the next single purchase pay.
using System;
using System.Collections;
using System.Collections.Generic;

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

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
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

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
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

    public class Product
    {
        public Product(ProductDefinition definition, bool availableToPurchase)
        {
            this.definition = definition;
            this.availableToPurchase = availableToPurchase;
        }

        public ProductDefinition definition { get; private set; }
        public bool availableToPurchase { get; private set; }
    }

    public class ProductCollection
    {
        private List<Product> products;

        public ProductCollection(IList<Product> products)
        {
            this.products = new List<Product>(products);
        }

        // The product with that general id, or null.
        public Product WithID(string id)
        {
            foreach (Product p in products)
            {
                if (p.definition.id == id)
                {
                    return p;
                }
            }
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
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

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static StandardPurchasingModule instance = new StandardPurchasingModule();

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    // Store-specific ids of one product: { { "id", GooglePlay.Name, ... }, ... }.
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        // store name -> id in that store
        private Dictionary<string, string> ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                ids[store] = id;
            }
        }

        internal string IdFor(string store)
        {
            string id;
            return ids.TryGetValue(store, out id) ? id : null;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return ids.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ConfigurationBuilder
    {
        internal List<ProductDefinition> definitions = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        /// <summary>
        /// The module is not used in this stub, while Unity IAP takes its set of stores from it.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        // The stand-in store acts as Google Play for store-specific ids, falling back to the general id.
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeSpecificId = storeIDs == null ? null : storeIDs.IdFor(GooglePlay.Name);
            if (storeSpecificId == null)
            {
                storeSpecificId = id;
            }
            definitions.Add(new ProductDefinition(id, storeSpecificId, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        private static bool payNextPurchase;

        // Hands the listener, at once, a controller with the configured products (all available).
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Initialization never fails in this stub, while Unity IAP can call
            // OnInitializeFailed, for example with NoProductsAvailable when no product can be
            // fetched.
            List<Product> products = new List<Product>();
            foreach (ProductDefinition d in builder.definitions)
            {
                products.Add(new Product(d, true));
            }
            listener.OnInitialized(new StandInStoreController(listener, new ProductCollection(products)), new StandInExtensionProvider());
        }

        // Test hook: the NEXT purchase (only that one) goes through.
        public static void PayNextPurchaseForTest()
        {
            payNextPurchase = true;
        }

        public static void Reset()
        {
            payNextPurchase = false;
        }

        internal static bool TakePayNextPurchase()
        {
            bool pay = payNextPurchase;
            payNextPurchase = false;
            return pay;
        }
    }

    internal class StandInStoreController : IStoreController
    {
        private IStoreListener listener;

        public StandInStoreController(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product)
        {
            // Availability is not checked here; Unity IAP fails a purchase of an unavailable
            // product with ProductUnavailable.
            if (UnityPurchasing.TakePayNextPurchase())
            {
                Debug.Log("[Purchasing stand-in] test purchase paid: " + product.definition.id);
                // ProcessPurchase's result is dropped here; in Unity IAP a Pending result keeps
                // the purchase and delivers it again until ConfirmPendingPurchase is called.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
            else
            {
                Debug.Log("[Purchasing stand-in] purchase not paid: " + product.definition.id);
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }

    internal class StandInExtensionProvider : IExtensionProvider
    {
        private StandInAppleExtensions apple = new StandInAppleExtensions();

        public T GetExtension<T>() where T : IStoreExtension
        {
            if (typeof(T) == typeof(IAppleExtensions))
            {
                return (T)(IStoreExtension)apple;
            }
            return default(T);
        }
    }

    internal class StandInAppleExtensions : IAppleExtensions
    {
        // Nothing to restore.
        public void RestoreTransactions(Action<bool> callback)
        {
            // False reports a failed restore; Apple's store reports true when a restore succeeds,
            // even with nothing to restore.
            callback(false);
        }
    }
}

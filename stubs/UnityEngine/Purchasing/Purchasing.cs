// Stands in for Unity IAP (UnityEngine.Purchasing): a billing stand-in. Purchases end unpaid unless a test's own call says paid.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Each enum holds only some of Unity IAP's values (Unity IAP also has Consumable and
    /// Subscription product types and a Pending processing result), so code that names the others
    /// does not compile here.
    /// </summary>
    public enum ProductType { NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum InitializationFailureReason { NoProductsAvailable }
    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IStoreConfiguration { }
    public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }
    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static StandardPurchasingModule instance;

        public static StandardPurchasingModule Instance()
        {
            return instance ?? (instance = new StandardPurchasingModule());
        }
    }

    public class ConfigurationBuilder : IGooglePlayConfiguration
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        /// <summary>
        /// Both module arguments are ignored here; in Unity IAP they decide which stores the
        /// configuration is built for.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            return (T)(object)this;
        }

        // The stand-in store signs nothing, so it takes no key.
        public void SetPublicKey(string key)
        {
        }

        /// <summary>
        /// The type is not stored, so a definition here carries no product type; the store-specific
        /// id is the product id itself.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (!definitions.Any(d => d.id == id)) definitions.Add(new ProductDefinition(id, id));
            return this;
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; private set; }
        public bool availableToPurchase { get; internal set; }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        readonly Product[] products;

        internal ProductCollection(Product[] products)
        {
            this.products = products;
        }

        public Product[] all { get { return products; } }

        public Product WithID(string id)
        {
            return products.FirstOrDefault(p => p.definition.id == id);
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

    public static class UnityPurchasing
    {
        // Asynchronous: the store answers on a later frame, once the network is reachable (Unity IAP keeps waiting while offline).
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Every defined product is offered as available to purchase, unlike a real store,
            // where products the store does not list come back unavailable.
            var products = builder.definitions.Select(d => new Product(d) { availableToPurchase = true }).ToArray();
            StoreStandIn.Later(() => Application.internetReachability != NetworkReachability.NotReachable, () =>
            {
                if (products.Length == 0)
                {
                    Debug.Log("[store] initialization failed: no products");
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                Debug.Log("[store] initialized " + products.Length + " products");
                var store = new StoreStandIn.Controller(listener, new ProductCollection(products));
                listener.OnInitialized(store, store);
            });
        }
    }

    // The store's side: answers purchases and remembers the transactions it issued (for CrossPlatformValidator).
    public static class StoreStandIn
    {
        // Only a test's own call may set this: then purchases are paid. Nothing else sets it.
        public static bool answerPaid;

        internal const string StoreName = "StandInStore";
        internal static readonly Dictionary<string, string[]> issued = new Dictionary<string, string[]>(); // id -> product, bundle, date

        static readonly List<KeyValuePair<Func<bool>, Action>> queue = new List<KeyValuePair<Func<bool>, Action>>();
        static Runner runner;

        internal static void Later(Func<bool> ready, Action answer)
        {
            if (runner == null)
            {
                queue.Clear(); // answers owed to a world that was torn down are dropped
                var go = new GameObject("StoreStandIn");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            queue.Add(new KeyValuePair<Func<bool>, Action>(ready ?? (() => true), answer));
        }

        internal class Runner : MonoBehaviour
        {
            void Update()
            {
                foreach (var item in queue.ToArray())
                {
                    if (!item.Key()) continue;
                    queue.Remove(item);
                    item.Value();
                }
            }
        }

        // The receipt, in this store's own format: Store, TransactionID and a Payload naming the bundle and the product.
        internal static string Receipt(string transactionID)
        {
            string[] t = issued[transactionID];
            string payload = JsonSerializer.Serialize(new { bundleId = t[1], productId = t[0], purchaseDate = t[2] });
            return JsonSerializer.Serialize(new { Store = StoreName, TransactionID = transactionID, Payload = payload });
        }

        internal class Controller : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;

            public Controller(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; private set; }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return (T)(object)this;
            }

            public void InitiatePurchase(Product product)
            {
                if (product == null || !product.availableToPurchase)
                {
                    Later(null, () => listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable));
                    return;
                }
                if (!answerPaid)
                {
                    Debug.Log("[store] purchase refused: " + product.definition.id);
                    Later(null, () => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
                    return;
                }
                string id = Guid.NewGuid().ToString("N");
                issued[id] = new[] { product.definition.storeSpecificId, Application.bundleIdentifier, DateTime.UtcNow.ToString("o") };
                Debug.Log("[store] purchase paid: " + product.definition.id);
                Deliver(product, id);
            }

            void Deliver(Product product, string transactionID)
            {
                product.transactionID = transactionID;
                product.receipt = Receipt(transactionID);
                // The value ProcessPurchase returns is ignored, so the transaction counts as
                // finished at once; Unity IAP also lets a listener return Pending and confirm
                // later.
                Later(null, () => listener.ProcessPurchase(new PurchaseEventArgs(product)));
            }

            // Hands back every product (all are non-consumable) this store sold to this app.
            public void RestoreTransactions(Action<bool> callback)
            {
                Later(null, () => callback(true));
                foreach (var t in issued.ToArray())
                {
                    Product p = products.all.FirstOrDefault(x => x.definition.storeSpecificId == t.Value[0]);
                    if (p != null && t.Value[1] == Application.bundleIdentifier)
                        Deliver(p, t.Key);
                }
            }
        }
    }
}

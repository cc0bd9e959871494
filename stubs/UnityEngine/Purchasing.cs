// Part of the stand-in for the Unity engine: the Unity IAP billing stand-in (UnityEngine.Purchasing). Every purchase fails
// (unpaid) unless a test itself calls StandInStore.CompletePurchaseForTest.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
    public interface IStore { }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable = 0, NonConsumable = 1, Subscription = 2 }
    public enum PurchaseProcessingResult { Complete = 0, Pending = 1 }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum AppStore { NotSpecified, GooglePlay, AppleAppStore, MacAppStore, WinRT, AmazonAppStore, fake }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> ids = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (var s in stores) ids[s] = id; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => ids.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => ids.GetEnumerator();
    }
    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
        public ProductDefinition(string id, ProductType type) : this(id, id, type) { }
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }
    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        { localizedPriceString = priceString; localizedTitle = title; localizedDescription = description; isoCurrencyCode = currencyCode; this.localizedPrice = localizedPrice; }
        public string localizedPriceString { get; }
        public string localizedTitle { get; }
        public string localizedDescription { get; }
        public string isoCurrencyCode { get; }
        public decimal localizedPrice { get; }
    }
    public class Product
    {
        /// <summary>
        /// No metadata is fetched from a store in this stub: the price string, description and
        /// currency code are empty, the title is the product id and the price is 0, where Unity IAP
        /// fills these from the store.
        /// </summary>
        internal Product(ProductDefinition d) { definition = d; metadata = new ProductMetadata("", d.id, "", "", 0m); }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; internal set; }
        /// <summary>
        /// Always true in this stub, whatever the store would report for the product.
        /// </summary>
        public bool availableToPurchase => true;
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
        public bool hasReceipt => !string.IsNullOrEmpty(receipt);
    }
    public class ProductCollection
    {
        readonly List<Product> list;
        internal ProductCollection(IEnumerable<Product> p) { list = p.ToList(); }
        public Product[] all => list.ToArray();
        public HashSet<Product> set => new HashSet<Product>(list);
        public Product WithID(string id) => list.FirstOrDefault(p => p.definition.id == id);
        public Product WithStoreSpecificID(string id) => list.FirstOrDefault(p => p.definition.storeSpecificId == id);
    }
    public class PurchaseEventArgs { internal PurchaseEventArgs(Product p) { purchasedProduct = p; } public Product purchasedProduct { get; } }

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
        void InitiatePurchase(string productId);
        void InitiatePurchase(Product product, string payload);
        void InitiatePurchase(string productId, string payload);
        void ConfirmPendingPurchase(Product product);
    }
    public interface IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); void RefreshAppReceipt(Action<string> successCallback, Action errorCallback); }
    public interface IGooglePlayStoreExtensions : IStoreExtension { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
        /// <summary>
        /// Both Instance overloads ignore their arguments, and appStore is always fake in this stub
        /// rather than the store actually in use.
        /// </summary>
        public static StandardPurchasingModule Instance(AppStore androidStore) => new StandardPurchasingModule();
        public bool useFakeStoreAlways { get; set; }
        public AppStore appStore => AppStore.fake;
    }
    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> defs = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
        public HashSet<ProductDefinition> products => new HashSet<ProductDefinition>(defs);
        public ConfigurationBuilder AddProduct(string id, ProductType type) { defs.Add(new ProductDefinition(id, type)); return this; }
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs) { defs.Add(new ProductDefinition(id, storeIDs?.FirstOrDefault().Value ?? id, type)); return this; }
        /// <summary>
        /// Returns null for every T in this stub, where Unity IAP returns the module's store
        /// configuration of that type.
        /// </summary>
        public T Configure<T>() where T : class => null;
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener, builder.defs.Select(d => new Product(d)));
            StandInStore.current = store;
            // OnInitialized is called at once, inside Initialize, and OnInitializeFailed is never
            // called, while Unity IAP reports initialization later, asynchronously.
            listener.OnInitialized(store, store);
        }
        public static void ClearTransactionLog() { }
    }

    /// <summary>The store stand-in: InitiatePurchase always fails with PaymentDeclined (nothing is paid here).</summary>
    public sealed class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        internal static StandInStore current;
        readonly IStoreListener listener;
        internal StandInStore(IStoreListener listener, IEnumerable<Product> products) { this.listener = listener; this.products = new ProductCollection(products); }
        public ProductCollection products { get; }
        public void InitiatePurchase(Product product) => InitiatePurchase(product, "");
        public void InitiatePurchase(string productId) => InitiatePurchase(products.WithID(productId), "");
        public void InitiatePurchase(string productId, string payload) => InitiatePurchase(products.WithID(productId), payload);
        public void InitiatePurchase(Product product, string payload)
        {
            if (product == null) { listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable); return; }
            listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }
        /// <summary>
        /// Does nothing in this stub; no pending transaction is finished.
        /// </summary>
        public void ConfirmPendingPurchase(Product product) { }
        public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default;
        /// <summary>
        /// Reports success at once without restoring any purchase, and RefreshAppReceipt below
        /// always calls the error callback.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback) => callback?.Invoke(true);
        public void RefreshAppReceipt(Action<string> successCallback, Action errorCallback) => errorCallback?.Invoke();

        /// <summary>For tests only: delivers a paid purchase of the product to the game's store listener.</summary>
        public static PurchaseProcessingResult CompletePurchaseForTest(string productId)
        {
            var p = current?.products.WithID(productId) ?? throw new InvalidOperationException("Store not initialized or product unknown: " + productId);
            p.transactionID = Guid.NewGuid().ToString("N");
            p.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + p.transactionID + "\",\"Payload\":\"" + productId + "\"}";
            return current.listener.ProcessPurchase(new PurchaseEventArgs(p));
        }
    }
}

// Stand-in for Unity IAP (UnityEngine.Purchasing): plain billing. The store initialises with the
// products added to the builder, and every purchase fails as unpaid (PaymentDeclined). The store
// that answers purchases is UnityPurchasing.Store; only a test may hand it a paid one.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { PurchasingUnavailable }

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
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    /// <summary>The store that answers purchases: Purchase returns the receipt of a paid purchase,
    /// or null when the purchase is not paid.</summary>
    public interface IPurchaseStore
    {
        string Purchase(Product product);
    }

    sealed class UnpaidStore : IPurchaseStore
    {
        public string Purchase(Product product) => null;
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
        public string id { get; }
        public string storeSpecificId => id;
        public ProductType type { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; }
        public bool availableToPurchase => true;
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; }
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    // Receipts as the store writes them (read with JsonUtility).
    [Serializable]
    public class UnifiedReceipt
    {
        public string Payload;
    }

    [Serializable]
    public class UnityChannelPurchaseReceipt
    {
        public string json;
    }

    public static class UnityPurchasing
    {
        /// <summary>The store that answers purchases: by default every purchase is unpaid.</summary>
        public static IPurchaseStore Store = new UnpaidStore();

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new StoreController(listener);
            foreach (var d in builder.products) controller.products.all.Add(new Product(d));
            Engine.NextFrame(() => listener.OnInitialized(controller, controller));
        }
    }

    sealed class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener listener;
        public StoreController(IStoreListener listener) { this.listener = listener; }

        public ProductCollection products { get; } = new ProductCollection();

        public void InitiatePurchase(Product product)
        {
            Engine.NextFrame(() =>
            {
                string receipt = UnityPurchasing.Store.Purchase(product);
                if (receipt == null) listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                else
                {
                    product.receipt = receipt;
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
            });
        }

        public void ConfirmPendingPurchase(Product product) { }

        public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

        // No purchases to restore.
        public void RestoreTransactions(Action<bool> callback) => Engine.NextFrame(() => callback(true));
    }
}

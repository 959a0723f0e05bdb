// Stand-in for UnityEngine.Purchasing (billing service, not rebuilt): the store knows the products it is given; a purchase is paid only when a test set StandIn.Billing.Pays.
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable = 0 }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { NoProductsAvailable = 1 }
    public enum PurchaseFailureReason { ProductUnavailable = 2, PaymentDeclined = 5 }

    public class ProductDefinition
    {
        public ProductDefinition(string id) { this.id = id; }
        public string id { get; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata) { this.definition = definition; this.metadata = metadata; }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all) { this.all = all; }
        public Product[] all { get; }
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }

    public interface IPurchasingModule { }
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

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        /// <summary>
        /// The type argument is dropped, so a definition holds only its id; Unity IAP keeps the
        /// ProductType on the definition.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            Product[] products = builder.products
                .Select(d => new Product(d, new ProductMetadata { localizedPriceString = Billing.PriceOf(d.id) }))
                .ToArray();
            // Listeners are called at once, inside Initialize and InitiatePurchase; Unity IAP
            // calls them later, once the store has answered.
            listener.OnInitialized(new StoreController(listener, new ProductCollection(products)), new Extensions());
        }

        private class Extensions : IExtensionProvider { }

        private class StoreController : IStoreController
        {
            private readonly IStoreListener m_listener;

            public StoreController(IStoreListener listener, ProductCollection products) { m_listener = listener; this.products = products; }
            public ProductCollection products { get; }
            public void InitiatePurchase(string productId)
            {
                // The PurchaseProcessingResult that ProcessPurchase returns is ignored, so Pending
                // holds nothing back, unlike Unity IAP, which keeps the purchase pending until
                // ConfirmPendingPurchase.
                Product product = products.WithID(productId);
                if (product == null)
                    m_listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                else if (!Billing.Pays)
                    m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                else
                    m_listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
        }
    }
}

// Stand-in for Unity IAP's billing service: every purchase is answered unpaid unless a test's own call approves the next one.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable
    }

    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        PaymentDeclined
    }

    public interface IPurchasingModule
    {
    }

    public interface IExtensionProvider
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; private set; }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // The product type is dropped here; Unity IAP keeps it in the product definition.
            m_Products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public static class UnityPurchasing
    {
        private static bool s_ApproveNextPurchase;

        // Answers at once: the store opens when at least one product is configured.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Unity IAP calls the listener later, once the store has replied, not during
            // Initialize.
            if (builder.m_Products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            listener.OnInitialized(new StoreController(listener, builder.m_Products), new ExtensionProvider());
        }

        // Host side, for tests only: the next purchase of a configured product is paid.
        public static void HostApproveNextPurchase()
        {
            s_ApproveNextPurchase = true;
        }

        internal static void HostReset()
        {
            s_ApproveNextPurchase = false;
        }

        private class ExtensionProvider : IExtensionProvider
        {
        }

        private class StoreController : IStoreController
        {
            private readonly IStoreListener m_Listener;
            private readonly List<ProductDefinition> m_Products;

            public StoreController(IStoreListener listener, List<ProductDefinition> products)
            {
                m_Listener = listener;
                m_Products = new List<ProductDefinition>(products);
            }

            public void InitiatePurchase(string productId)
            {
                // Callbacks run inside this call here; Unity IAP delivers them later, after the
                // store's purchase flow.
                ProductDefinition definition = m_Products.Find(p => p.id == productId);
                if (definition == null)
                {
                    m_Listener.OnPurchaseFailed(new Product(new ProductDefinition(productId)), PurchaseFailureReason.ProductUnavailable);
                    return;
                }

                Product product = new Product(definition);
                if (!s_ApproveNextPurchase)
                {
                    m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                s_ApproveNextPurchase = false;
                m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
        }
    }
}

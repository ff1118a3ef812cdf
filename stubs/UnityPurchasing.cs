// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that answers every purchase as unpaid and restores nothing,
// unless a test sets UnityPurchasing.StandInPays.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending,
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable,
    }

    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        PaymentDeclined,
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; }
        public ProductType type { get; }
    }

    public class Product
    {
        public Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; }
        public bool availableToPurchase
        {
            // Always true in this stub; in Unity IAP it reflects what the store reported for the
            // product.
            get { return true; }
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> mList = new List<Product>();

        public ProductCollection(IEnumerable<Product> products)
        {
            mList.AddRange(products);
        }

        public Product[] all
        {
            get { return mList.ToArray(); }
        }

        /// <summary>Null for an id that was never registered.</summary>
        public Product WithID(string id)
        {
            return mList.Find(p => p.definition.id == id);
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> mProducts = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            // The module argument is ignored and a new, empty builder is returned; in Unity IAP
            // the module supplies the store that the builder configures.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            mProducts.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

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

    public interface IStoreExtension
    {
    }

    public interface IGooglePlayStoreExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public static class UnityPurchasing
    {
        /// <summary>Stand-in only: while true, every purchase is paid. Only a test sets it.</summary>
        public static bool StandInPays;

        /// <summary>Answers at once: OnInitialized with the registered products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.mProducts.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            Store store = new Store(listener, builder.mProducts.ConvertAll(d => new Product(d)));
            listener.OnInitialized(store, store);
        }

        private class Store : IStoreController, IExtensionProvider, IGooglePlayStoreExtensions
        {
            private readonly IStoreListener mListener;

            public Store(IStoreListener listener, List<Product> products)
            {
                mListener = listener;
                this.products = new ProductCollection(products);
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(Product product)
            {
                if (product == null || products.WithID(product.definition.id) == null)
                {
                    mListener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                }
                else if (StandInPays)
                {
                    // Here the call happens synchronously inside InitiatePurchase and its Complete
                    // or Pending answer is ignored; Unity IAP calls it asynchronously and keeps a
                    // Pending purchase until it is confirmed.
                    mListener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    mListener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return (T)(object)this;
            }

            /// <summary>Answers that nothing is owned: no ProcessPurchase follows.</summary>
            public void RestoreTransactions(Action<bool> callback)
            {
                callback?.Invoke(true);
            }
        }
    }
}

// Stands in for Unity IAP's set-up (UnityEngine.Purchasing): StandardPurchasingModule,
// ConfigurationBuilder (its Google Play configuration keeps nothing) and UnityPurchasing, whose
// Initialize reports OnInitialized at once with a BillingStandIn store.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder : IGooglePlayConfiguration
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        /// <summary>
        /// type and storeIDs are ignored here; in Unity IAP they set the product's type and its
        /// per-store IDs.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            Product tmpProduct = new Product();
            tmpProduct.definition.id = id;
            products.all.Add(tmpProduct);
            return this;
        }

        public T Configure<T>() { return (T)(object)this; }
        public void SetPublicKey(string key) { }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            BillingStandIn tmpStore = new BillingStandIn(listener, builder.products);
            listener.OnInitialized(tmpStore, tmpStore);
        }

        public static void ClearTransactionLog() { Debug.Log("Billing stand-in: transaction log cleared"); }
    }
}

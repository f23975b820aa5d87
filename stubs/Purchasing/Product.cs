// Stands in for Unity IAP's products (UnityEngine.Purchasing): Product, its definition, the
// collection, the store ID list IDs, the GooglePlay name and PurchaseEventArgs.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id;
    }

    public class Product
    {
        public ProductDefinition definition = new ProductDefinition();
        public bool availableToPurchase = true;
        public string receipt;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }

    public class IDs : IEnumerable
    {
        public void Add(string id, params string[] stores) { }
        IEnumerator IEnumerable.GetEnumerator() { yield break; }
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }
}

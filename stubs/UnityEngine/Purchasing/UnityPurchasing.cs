// Stand-in for Unity IAP: initialization from a configuration; products and prices come from the embedded catalog.json.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public interface IPurchasingModule
    {
    }

    /// <summary>
    /// Pays for a product; only tests install one. Without one every purchase is unpaid.
    /// </summary>
    public interface IPaymentBackend
    {
        bool Pay(Product product);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static IPaymentBackend PaymentBackend;

        static StandardPurchasingModule()
        {
            Host.Resetting += () => PaymentBackend = null;
        }

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal List<ProductDefinition> products = new List<ProductDefinition>();

        /// <summary>
        /// The modules are ignored here; in Unity the module decides which store is used.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        class CatalogEntry
        {
            public string price;
            public string currency;
        }

        /// <summary>
        /// Succeeds at once: a product is available when the catalog has its price.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Dictionary<string, CatalogEntry> catalog = ReadCatalog();
            List<Product> products = new List<Product>();

            foreach (ProductDefinition definition in builder.products)
            {
                CatalogEntry entry;
                if (catalog.TryGetValue(definition.id, out entry))
                {
                    products.Add(new Product(definition, new ProductMetadata(entry.price, entry.currency), true));
                }
                else
                {
                    products.Add(new Product(definition, new ProductMetadata(string.Empty, string.Empty), false));
                }
            }

            StandInStore store = new StandInStore(listener, new ProductCollection(products));
            // OnInitializeFailed is never called, even when no product is in the catalog, a case
            // where Unity reports NoProductsAvailable.
            listener.OnInitialized(store, store);
        }

        static Dictionary<string, CatalogEntry> ReadCatalog()
        {
            using (Stream stream = typeof(UnityPurchasing).Assembly.GetManifestResourceStream("UnityEngine.Purchasing.catalog.json"))
            {
                return JsonSerializer.Deserialize<Dictionary<string, CatalogEntry>>(stream, new JsonSerializerOptions { IncludeFields = true });
            }
        }
    }
}

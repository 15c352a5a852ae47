// Stand-in for Unity IAP: the store controller and its extensions; purchases are paid only through StandardPurchasingModule.PaymentBackend.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    /// <summary>
    /// The store behind UnityPurchasing.Initialize. Without a payment backend every purchase fails
    /// as declined and a restore finds nothing; with one, paid non-consumables are owned for the
    /// store's lifetime and a restore hands them to the listener again.
    /// </summary>
    internal class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private IStoreListener listener;
        private List<Product> owned = new List<Product>();

        public ProductCollection products { get; private set; }

        public StandInStore(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(Product product)
        {
            IPaymentBackend backend = StandardPurchasingModule.PaymentBackend;

            if (backend == null || !backend.Pay(product))
            {
                Host.Write("purchase: " + product.definition.id + " unpaid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }

            Host.Write("purchase: " + product.definition.id + " paid");
            if (product.definition.type == ProductType.NonConsumable && !owned.Contains(product))
            {
                owned.Add(product);
            }

            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>()
        {
            return (T)(object)this;
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            Host.Write("purchase: restore found " + owned.Count);

            foreach (Product product in owned)
            {
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            callback(owned.Count > 0);
        }
    }
}

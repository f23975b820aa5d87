// Stands in for the store behind Unity IAP (UnityEngine.Purchasing), no real billing here: every
// purchase answers unpaid (OnPurchaseFailed, UserCancelled) and Apple restore reports failure.
// Only a test may set BillingStandIn.PaidForTests; then a purchase is paid and ProcessPurchase gets
// a Google-style receipt made for it. Tests reset the switch themselves.
using System;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public class BillingStandIn : IStoreController, IExtensionProvider, IAppleExtensions
    {
        public static bool PaidForTests;
        static int orderCount;

        readonly IStoreListener listener;
        public ProductCollection products { get; }

        internal BillingStandIn(IStoreListener tmpListener, ProductCollection tmpProducts)
        {
            listener = tmpListener;
            products = tmpProducts;
        }

        public void InitiatePurchase(Product product)
        {
            if (!PaidForTests)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                return;
            }
            orderCount++;
            string tmpOrderId = "GPA.0000-" + orderCount;
            JsonSerializerOptions tmpOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            // purchaseToken stays last in json, where IapManager's buildAndroidPayload looks for it.
            string tmpJson = JsonSerializer.Serialize(new { orderId = tmpOrderId, packageName = Application.identifier, productId = product.definition.id,
                purchaseTime = new DateTimeOffset(EngineHost.Now).ToUnixTimeMilliseconds(), purchaseToken = "token-" + product.definition.id + "-" + orderCount }, tmpOptions);
            string tmpPayload = JsonSerializer.Serialize(new { json = tmpJson, signature = "stand-in-signature" }, tmpOptions);
            product.receipt = JsonSerializer.Serialize(new { Store = GooglePlay.Name, TransactionID = tmpOrderId, Payload = tmpPayload }, tmpOptions);
            listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }

        public T GetExtension<T>() { return (T)(object)this; }

        public void RestoreTransactions(Action<bool> callback) { callback(false); }
    }
}

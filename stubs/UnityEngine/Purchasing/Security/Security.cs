// Stands in for UnityEngine.Purchasing.Security (receipt validation) and the generated GooglePlayTangle/AppleTangle, which hold no key.
using System;
using System.Text.Json;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        internal GooglePlayReceipt(string productID)
        {
            this.productID = productID;
        }

        public string productID { get; private set; }
    }

    // Accepts a receipt only if the stand-in store issued its transaction, for this product and this bundle id.
    public class CrossPlatformValidator
    {
        readonly string bundleId;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            bundleId = appBundleId;
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            string store, id, product, bundle, date;
            try
            {
                using (var receipt = JsonDocument.Parse(unityIAPReceipt))
                {
                    store = receipt.RootElement.GetProperty("Store").GetString();
                    id = receipt.RootElement.GetProperty("TransactionID").GetString();
                    using (var payload = JsonDocument.Parse(receipt.RootElement.GetProperty("Payload").GetString()))
                    {
                        product = payload.RootElement.GetProperty("productId").GetString();
                        bundle = payload.RootElement.GetProperty("bundleId").GetString();
                        date = payload.RootElement.GetProperty("purchaseDate").GetString();
                    }
                }
            }
            catch (Exception e) when (e is JsonException || e is ArgumentException || e is InvalidOperationException || e is System.Collections.Generic.KeyNotFoundException)
            {
                throw new IAPSecurityException("Malformed receipt");
            }
            string[] issued;
            if (store != StoreStandIn.StoreName || id == null || !StoreStandIn.issued.TryGetValue(id, out issued))
                throw new IAPSecurityException("Unknown transaction");
            if (issued[0] != product || issued[1] != bundle || issued[2] != date || bundle != bundleId)
                throw new IAPSecurityException("Receipt does not match its transaction or this bundle");
            // Every accepted receipt comes back as a single GooglePlayReceipt carrying only
            // productID, whichever store issued it.
            return new IPurchaseReceipt[] { new GooglePlayReceipt(product) };
        }
    }

    public class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }
}

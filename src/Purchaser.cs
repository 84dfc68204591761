using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using System.IO;





//You must obfuscate your secrets using Window > Unity IAP > Receipt Validation Obfuscator
//before receipt validation will compile in this sample.
using UnityEngine.UI;

/// <summary>
///Attach this class to a GameObject in your first scene.
///It ensures that all code dependent upon Unity Purchasing will 
///work, whether Unity Purchasing has been chosen as SDK at  "File > Build Settings",
///or if another SDK and its billing module is selected instead.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{

    /// <summary>
    /// One sellable item. index is the 1-based slot within its type, and id is the store product
    /// identifier registered with Unity IAP.
    /// </summary>
    public class GameProduct{
        public enum ProdType{
            Fighter,
            Weapon,
            NoAds
        }
        public ProdType type;
        public int index;
        public string id;
    }
    /// <summary>
    /// Filled by Init. Every entry is registered with the store builder, so it must be populated
    /// before InitializePurchasing runs.
    /// </summary>
    public List<GameProduct> products;
    /// <summary>
    /// Receives the purchased product id, not the GameProduct, so listeners must map the id back to
    /// an entry themselves.
    /// </summary>
    public static event System.Action<string> onProductPurchasedSucceed;
    /// <summary>
    /// Receives a message rather than a product id: either "not available" or "PURCHASE FAILED: "
    /// followed by the reason.
    /// </summary>
    public static event System.Action<string> onProductPurchasedFailed;
    /// <summary>
    /// Static, so it outlives this component. Once it is set, Init no longer starts store setup.
    /// </summary>
    public static IStoreController          m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider       m_StoreExtensionProvider;   // The store-specific Purchasing subsystems.

    //current playing pack
    private static GameProduct pendingProduct ;
	
    /// <summary>
    /// Rebuilds the list on every call: 11 fighters, 11 weapons and one remove-ads entry, 23
    /// products in all.
    /// </summary>
    public void Init(){
        products = new List<GameProduct> ();

        // i runs from 1 to 11, so ids end in 1 to 11 and no product has index 0.
        for (int i = 1; i < 12; i ++) {
            products.Add (new GameProduct (){
                index = i,
                id = "com.ixnolix.games.epicfight.fighter"+i ,
                type = GameProduct.ProdType.Fighter
            });
        }
        for (int i = 1; i < 12; i ++) {
            products.Add (new GameProduct (){
                index = i,
                id = "com.ixnolix.games.epicfight.weapon"+i ,
                type = GameProduct.ProdType.Weapon
            });
        }

        // NoAds leaves index at its default of 0.
        products.Add (new GameProduct (){
            type=GameProduct.ProdType.NoAds,
            id = "com.ixnolix.games.epicfight.removeads"
        });

        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
        // Every product is registered as NonConsumable, so the store keeps ownership and Apple
        // restoration can return it.
        for (int i = 0; i < products.Count; i++)
        {
            GameProduct gameProduct = products[i];
            // Add a product to sell / restore by way of its identifier, associating the general identifier
            // with its store-specific identifiers.
            builder.AddProduct(gameProduct.id, UnityEngine.Purchasing.ProductType.NonConsumable);
        }
        
        // Asynchronous; the outcome arrives later in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }
	
    private static bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// gemProduct must not be null, because it is dereferenced in the log line before the try. The
    /// purchase result comes later through ProcessPurchase or OnPurchaseFailed, not from this call.
    /// </summary>
    public static void BuyProductID(GameProduct gemProduct)
    {
        Debug.Log (string.Format ("{0}", gemProduct.id));

        try {
            // Assigned before the initialization check, so it holds the last request even when no
            // purchase starts.
            pendingProduct = gemProduct;
            // If Purchasing has been initialized ...
            if (IsInitialized ()) {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = m_StoreController.products.WithID (gemProduct.id);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase) {
                    Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));

                    // Buy the product, which will update its receipt.
                    m_StoreController.InitiatePurchase (product);
                } else {
                    // Raised immediately on this call, not through a store callback.
                    if(onProductPurchasedFailed != null){
                        onProductPurchasedFailed("not available");
                    }

                    // ... report the purchase has failed.
                    Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");

                }
            } else {
                // This path shows a dialog but does not raise onProductPurchasedFailed, so failure
                // listeners are not notified.
                Debug.Log ("BuyProductID FAIL. Not initialized.");
                DialogManager.Instance.SetLabel (string.Empty, string.Empty, "OK");
                DialogManager.Instance.ShowSubmitDialog ("Buy Product Error", "BuyProductID FAIL. Not initialized.", (bool result) => {
                });
            }
        } catch (Exception e) {
            Debug.Log ("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public static void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// The store references stay null here, so a later Init call will try InitializePurchasing
    /// again.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        DialogManager.Instance.SetLabel (string.Empty, string.Empty, "OK");
        DialogManager.Instance.ShowSubmitDialog ("Inapp Billing Error", "Error: "+error.ToString (), (bool result) => {
        });
    }


    /// <summary>
    /// Unity IAP calls this for every new purchase and for each purchase returned by restoration.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {

        // A consumable product has been purchased by this user.
        bool validPurchase = true; // Presume valid for platforms with no R.V.
		
		// Built from the tangle data and the bundle identifier, so a receipt issued for another
		// bundle fails validation.
		var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);

        try {
            // On Google Play, result will have a single product Id.
            // On Apple stores, receipts contain multiple products.
            var result = validator.Validate(args.purchasedProduct.receipt);
            Debug.Log("Receipt is valid. Contents:");
        } catch (IAPSecurityException) {
            Debug.Log("Invalid receipt, not unlocking content");
            validPurchase = false;
        }

        // Success listeners get definition.id, the same identifier that was registered in
        // InitializePurchasing.
        if (validPurchase) {
            if(onProductPurchasedSucceed!=null){
                onProductPurchasedSucceed(args.purchasedProduct.definition.id);
            }
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }else{
            DialogManager.Instance.SetLabel (string.Empty, string.Empty, "OK");
            DialogManager.Instance.ShowSubmitDialog ("Purchase Error", "Signature Verification Failed", (bool result) => {
            });
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        if(onProductPurchasedFailed!=null){
            onProductPurchasedFailed("PURCHASE FAILED: "+failureReason);
        }

        // Logs storeSpecificId, which can differ from the definition.id passed to listeners.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}

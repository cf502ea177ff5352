/*
 * Wraps the iOS StoreKit and Android billing plugins behind one lazily created object so game code
 * can start the store, buy consumable or permanent products and restore purchases without
 * branching on platform. InitIAP registers product IDs and starts an asynchronous chain of
 * self-removing callbacks. IsInAppInitialized turns true, and OnIAPInitializedEvent fires, only
 * when that chain succeeds. Purchase outcomes from either store, or from the editor, which reports
 * success at once, arrive through OnProductPurchasedEvent as product ID, success flag, error
 * message and consumable flag. Already-owned Android purchases are replayed through
 * OnAndroidInventoryLoadedEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SA.IOSNative.StoreKit;
using SA.Common.Pattern;
using SA.Common.Models;
using SA.IOSNative.Security;
using SA.IOSNative.Core;

/// <summary>
/// Serializable record returned by GetProductDetails; fields stay at their defaults (null strings,
/// zero price, false) when nothing fills them.
/// </summary>
[Serializable]
public class IAPProduct
{
    public string productId;
    public string title;
    public string description;
    public float price;
    public string localizedPrice;
    public string currencyCode;
    public bool isConsumable;
}

namespace IAP
{
    /// <summary>
    /// This class manages in app purchase functionalities such as
    /// restore and purchase products for both iOS and android platforms.
    /// </summary>
    public class IAPManager
    {
        /// <summary>
        /// Event to listen In-App Purchase has been initialized successfully.
        /// </summary>
        public Action OnIAPInitializedEvent;

        /// <summary>
        /// Event to listen when in app product has been purchased successfully or failed to purchase.
        /// </summary>
        public Action<string, bool, string, bool> OnProductPurchasedEvent;

        /// <summary>
        /// Event to listen when inventory has been loaded on Android platform.
        /// </summary>
        public Action<string> OnAndroidInventoryLoadedEvent;

        private bool m_isInit;
        /// <summary>
        /// SKUs bought through PurchaseConsumableItem and not yet confirmed;
        /// OnAndroidProductPurchased uses membership here to decide whether to consume. The list is
        /// created only on the Android path of InitIAP.
        /// </summary>
        private List<string> pendingConsumables;
        private static IAPManager _instance;

        /// <summary>
        /// Private, so the only way to get an instance is SharedInstance, which creates it on first
        /// access and returns that same object afterwards.
        /// </summary>
        private IAPManager()
        {
            m_isInit = false;
        }

        /// <summary>
        /// Provides singleton instance of IAPManager.
        /// </summary>
        /// <value>The shared instance.</value>
        public static IAPManager SharedInstance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new IAPManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Initializes In-App Module.
        /// </summary>
        /// <param name="iOSProductIDs">IOS product I ds.</param>
        /// <param name="androidSKUs">Android SK us.</param>
        /// <param name="androidIAPSecret">Android IAP Secret from Mono Developer portal.</param>
        public void InitIAP(List<string> iOSProductIDs, List<string> androidSKUs, string androidIAPSecret)
        {
            // Only logs; the method carries on with the steps below either way.
            if (m_isInit)
            {
                Debug.Log("IAP already initialized...");
            }
            // On iPhone the Android arguments are ignored: IDs are added, handlers are hooked and
            // LoadStore starts loading, with the result arriving later in
            // OnStoreKitInitCompleteHandler.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                PaymentManager.OnStoreKitInitComplete += OnStoreKitInitCompleteHandler;
                // OnAppleTransactionComplete stays subscribed for every later purchase and
                // restore, unlike the init handler, which removes itself.
                PaymentManager.OnTransactionComplete += OnAppleTransactionComplete;
                for (int i = 0; i < iOSProductIDs.Count; i++)
                {
                    Singleton<PaymentManager>.Instance.AddProductId(iOSProductIDs[i]);
                }
                Singleton<PaymentManager>.Instance.LoadStore();
                return;
            }
            // Other platforms need both a non-empty SKU list and a non-empty key; otherwise the
            // method returns with nothing registered and IsInAppInitialized stays false.
            if (androidSKUs == null ||
                androidSKUs.Count == 0 ||
                androidIAPSecret == null ||
                androidIAPSecret.Equals(string.Empty))
            {
                Debug.Log("Android Product Identifiers or Secret key couldn't be found.");
                return;
            }

            pendingConsumables = new List<string>();
            // The key passed in is stored in the plugin's AndroidNativeSettings before Connect is
            // called.
            AndroidNativeSettings.Instance.base64EncodedPublicKey = androidIAPSecret;

            for (int i = 0; i < androidSKUs.Count; i++)
            {
                AndroidInAppPurchaseManager.Client.AddProduct(androidSKUs[i]);
            }

            // Handlers are attached before Connect so they are in place when the setup result
            // arrives; the chain continues in OnBillingConnected.
            AndroidInAppPurchaseManager.ActionProductPurchased += OnAndroidProductPurchased;
            AndroidInAppPurchaseManager.ActionProductConsumed += OnAndroidProductConsumed;
            AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;

            AndroidInAppPurchaseManager.Client.Connect();
        }

        /// <summary>
        /// Determines whether this instance is in app initialized.
        /// </summary>
        /// <returns><c>true</c> if this instance is in app initialized; otherwise, <c>false</c>.</returns>
        public bool IsInAppInitialized()
        {
            return m_isInit;
        }

        /// <summary>
        /// Purchases the consumable item against its product id (SKU/PID).
        /// </summary>
        /// <param name="productID">Product SKU/PID.</param>
        public void PurchaseConsumableItem(string productID)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                // The SKU is queued first so the purchase callback knows to consume it; for
                // example buying a consumable "coins" adds it here, and a successful result then
                // consumes and removes it.
                pendingConsumables.Add(productID);
                AndroidInAppPurchaseManager.Client.Purchase(productID);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Singleton<PaymentManager>.Instance.BuyProduct(productID);
                // A loading overlay covers the screen until OnAppleTransactionComplete hides it.
                IOSNativeUtility.ShowPreloader();
            }
            else if (Application.isEditor)
            {
                // In the editor no store is contacted: success is reported at once with an empty
                // message and isConsumable true; the non-consumable version below reports false.
                if (OnProductPurchasedEvent != null)
                {
                    OnProductPurchasedEvent(productID, true, string.Empty, true);
                }
            }
        }

        /// <summary>
        /// Purchases the non-consumable item aganist its product id (SKU/PID).
        /// </summary>
        /// <param name="productID">Product SKU/PID.</param>
        public void PurchaseNonConsumableItem(string productID)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                // Not added to pendingConsumables, so OnAndroidProductPurchased reports it with
                // isConsumable false and never consumes it.
                AndroidInAppPurchaseManager.Client.Purchase(productID);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Singleton<PaymentManager>.Instance.BuyProduct(productID);
                IOSNativeUtility.ShowPreloader();
            }
            else if (Application.isEditor)
            {
                if (OnProductPurchasedEvent != null)
                {
                    OnProductPurchasedEvent(productID, true, string.Empty, false);
                }
            }
        }

        /// <summary>
        /// Gets the product details such as proce, currency etc.
        /// </summary>
        /// <returns>The product details.</returns>
        /// <param name="produceID">Produce I.</param>
        public IAPProduct GetProductDetails(string produceID)
        {
            GoogleProductTemplate product = null;

            // The lookup reads the Android client's loaded inventory on every platform, comparing
            // SKUs exactly; the first match wins.
            foreach (GoogleProductTemplate productTemplate in AndroidInAppPurchaseManager.Client.Inventory.Products)
            {
                if (productTemplate.SKU.Equals(produceID))
                {
                    product = productTemplate;
                    break;
                }
            }

            // If no SKU matches, an IAPProduct holding only default values is returned rather than
            // null, so productId is null in that case.
            IAPProduct iapProduct = new IAPProduct();

            if (product != null)
            {
                iapProduct.productId = produceID;
                iapProduct.title = product.Title;
                iapProduct.description = product.Description;
                iapProduct.price = product.Price;
                iapProduct.localizedPrice = product.LocalizedPrice;
                iapProduct.currencyCode = product.PriceCurrencyCode;
            }

            // isConsumable is not assigned anywhere in this method, so the returned value always
            // carries false.
            return iapProduct;
        }

        /// <summary>
        /// Restores the non consumable items on iOS platform.
        /// </summary>
        public void RestoreNonConsumableItems()
        {
            // Calls StoreKit with no platform check; restored items come back through
            // OnAppleTransactionComplete as successful results.
            Singleton<PaymentManager>.Instance.RestorePurchases();
        }

        // Billing Client Connected
        private void OnBillingConnected(BillingResult result)
        {
            // Each setup handler detaches itself first, so it runs once per Connect; on failure
            // the chain stops here and initialization never completes.
            AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
            if (result.IsSuccess)
            {
                AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveAndroidProductsFinised;
                AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
            }
        }

        // Android Products fetched
        private void OnRetrieveAndroidProductsFinised(BillingResult result)
        {
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveAndroidProductsFinised;

            if (result.IsSuccess)
            {
                // On Android, initialization counts as done only here, after product details have
                // loaded.
                m_isInit = true;

                // Send Initialized success event
                if (OnIAPInitializedEvent != null)
                {
                    OnIAPInitializedEvent();
                }

                // Owned purchases are replayed one SKU at a time after the init event, so
                // listeners can restore unlocks; with no subscriber the loop does nothing.
                for (int i = 0; i < AndroidInAppPurchaseManager.Client.Inventory.Purchases.Count; i++)
                {
                    if (OnAndroidInventoryLoadedEvent != null)
                    {
                        OnAndroidInventoryLoadedEvent(AndroidInAppPurchaseManager.Client.Inventory.Purchases[i].SKU);
                    }
                }
            }
        }

        // Check StoreKit Init result
        void OnStoreKitInitCompleteHandler(Result result)
        {
            // Detaches first so the result is handled once; on failure only the error is logged
            // and m_isInit stays false.
            PaymentManager.OnStoreKitInitComplete -= OnStoreKitInitCompleteHandler;

            if (result.IsSucceeded)
            {
                // Store Kit Initialized Succesfully
                m_isInit = true;
                if (OnIAPInitializedEvent != null)
                {
                    OnIAPInitializedEvent();
                }
            }
            else
            {
                Debug.Log("Init Failed:" + result.Error.Code + " / " + result.Error.Message);
            }
        }

        // On Android, you purchase new product
        private void OnAndroidProductPurchased(BillingResult result)
        {
            // Consumability is decided by whether PurchaseConsumableItem queued this SKU, not by
            // product data.
            bool isConsumable = pendingConsumables.Contains(result.Purchase.SKU);
            // Only successful consumable purchases are consumed and dequeued; a failed one stays
            // in pendingConsumables. Every result, success or not, is still reported below.
            if (result.IsSuccess && isConsumable)
            {
                AndroidInAppPurchaseManager.Client.Consume(result.Purchase.SKU);
                pendingConsumables.Remove(result.Purchase.SKU);
            }

            if (OnProductPurchasedEvent != null)
            {
                OnProductPurchasedEvent(result.Purchase.SKU, result.IsSuccess, result.Message, isConsumable);
            }
        }

        // On Android, you consume product
        private static void OnAndroidProductConsumed(BillingResult result)
        {
            // Only logs the consumed SKU; listeners are not notified.
            Debug.Log("OnAndroidProductConsumed " + result.Purchase.SKU);
        }

        // On iOS you purchase/ restore product
        private void OnAppleTransactionComplete(PurchaseResult response)
        {
            // The preloader is hidden for every state, including Deferred and Failed, balancing
            // the ShowPreloader call made after BuyProduct.
            IOSNativeUtility.HidePreloader();

            // Details come from the Android inventory lookup, and the isConsumable read from them
            // is always false because GetProductDetails never sets it.
            IAPProduct product = GetProductDetails(response.ProductIdentifier);

            switch (response.State)
            {
                // Restored items are reported exactly like new purchases, so listeners unlock
                // content the same way for both.
                case PurchaseState.Purchased:
                case PurchaseState.Restored:
                    if (OnProductPurchasedEvent != null)
                    {
                        OnProductPurchasedEvent(response.ProductIdentifier, true, string.Empty, product.isConsumable);
                    }

                    break;

                // Deferred only logs; listeners get no event for it.
                case PurchaseState.Deferred:
                    Debug.Log("Purchase Deffered.");
                    break;

                // Failures report false together with the store error's message.
                case PurchaseState.Failed:
                    if (OnProductPurchasedEvent != null)
                    {
                        OnProductPurchasedEvent(response.ProductIdentifier, false, response.Error.Message, product.isConsumable);
                    }
                    break;
            }
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class act as a in app purchase manager. It provides functionalities to manager in app items;
/// It purchases, restores and awards user against already unlocked in app content. 
/// </summary>
public class IAPController : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance's Awake. Later copies are destroyed, and the first one is kept
    /// across scenes.
    /// </summary>
    private static IAPController _controller;

    public static IAPController SharedInstance
    {
        get
        {
            return _controller;
        }
    }

    /// <summary>
    /// Indicates whether IAP has already been initialized.
    /// </summary>
    /// <value><c>true</c> if this instance is IAP initialized; otherwise, <c>false</c>.</value>
    public bool IsIAPInitialized
    {
        get
        {
            return IAP.IAPManager.SharedInstance.IsInAppInitialized();
        }
    }

    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        if (_controller == null)
        {
            _controller = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else 
        {
            DestroyImmediate(this.gameObject);
        }
    }

    // This function is called when the object becomes enabled and active.
    void OnEnable()
    {
        // Register events
        IAP.IAPManager.SharedInstance.OnIAPInitializedEvent += OnIAPInitSuccess;
        // Paired with the removals in OnDisable, so the long-lived IAPManager does not call into a
        // disabled controller.
        IAP.IAPManager.SharedInstance.OnAndroidInventoryLoadedEvent += OnAndroidInventoryLoadedSuccess;
        IAP.IAPManager.SharedInstance.OnProductPurchasedEvent += OnProductPurchased;
    }

    void Start()
    {
        // Start runs after OnEnable, so the handlers are registered before any init or inventory
        // event can fire.
        IAP.IAPManager.SharedInstance.InitIAP(StarterPack.Configuration.SharedInstance.IosProductID,
                                             StarterPack.Configuration.SharedInstance.AndroidSKU,
                                             StarterPack.Configuration.SharedInstance.AndroidSecretKey);
    }

    // This function is called when the behaviour becomes disabled or inactive.
    void OnDisable()
    {
        // Unregister events
        IAP.IAPManager.SharedInstance.OnIAPInitializedEvent -= OnIAPInitSuccess;
        IAP.IAPManager.SharedInstance.OnAndroidInventoryLoadedEvent -= OnAndroidInventoryLoadedSuccess;
        IAP.IAPManager.SharedInstance.OnProductPurchasedEvent -= OnProductPurchased;
    }

    /// <summary>
    /// Returns all In App product identifiers i.e. SKU, PID.
    /// </summary>
    /// <returns>The all product IDs.</returns>
    public List<string> GetAllProductIDs()
    {
        // The Android SKU list is used on every platform. On iOS the purchased IDs must equal
        // these entries for AwardIAP to recognise them.
        return StarterPack.Configuration.SharedInstance.AndroidSKU;
    }

    /// <summary>
    /// Gets the product identifier at specific index.
    /// </summary>
    /// <returns>The product identifier.</returns>
    /// <param name="index">Index.</param>
    public string GetProductID(int index)
    {
        // An index outside the configured SKU list throws.
        return StarterPack.Configuration.SharedInstance.AndroidSKU[index];
    }

    /// <summary>
    /// Gets the product details such as price, currency etc.
    /// </summary>
    /// <returns>The product details.</returns>
    /// <param name="index">zero based index of the product.</param>
    public IAPProduct GetProductDetails(int index)
    {
        return GetProductDetails(GetProductID(index));
    }

    /// <summary>
    /// Gets the product details such as price, currency etc.
    /// </summary>
    /// <returns>The product details.</returns>
    /// <param name="productID">Product SKU/PID.</param>
    public IAPProduct GetProductDetails(string productID)
    {
        return IAP.IAPManager.SharedInstance.GetProductDetails(productID);
    }

    /// <summary>
    /// Purchases the consumable product agains specific identifier.
    /// </summary>
    /// <param name="index">Index.</param>
    public void PurchaseConsumableProduct(int index)
    {
        PurchaseConsumableProduct(GetProductID(index));
    }

    /// <summary>
    /// Purchases the consumable product agains specific identifier.
    /// </summary>
    /// <param name="productID">Product SKU/PID.</param>
    public void PurchaseConsumableProduct(string productID)
    {
        IAP.IAPManager.SharedInstance.PurchaseConsumableItem(productID);
    }

    /// <summary>
    /// Purchases the non-consumable product agains specific identifier.
    /// </summary>
    /// <param name="index">Index.</param>
    public void PurchaseNonConsumableProduct(int index)
    {
        PurchaseNonConsumableProduct(GetProductID(index));
    }

    /// <summary>
    /// Purchases the non-consumable product agains specific identifier.
    /// </summary>
    /// <param name="productID">Product SKU/PID.</param>
    public void PurchaseNonConsumableProduct(string productID)
    {
        IAP.IAPManager.SharedInstance.PurchaseNonConsumableItem(productID);
    }

    /// <summary>
    /// Restores the purchases of user. In case of iOS, it would restore all non-consumable items.
    /// </summary>
    public void RestorePurchases()
    {
        IAP.IAPManager.SharedInstance.RestoreNonConsumableItems();
    }

    // IAP Manager Intialized completed without any error
    private void OnIAPInitSuccess()
    {
        Debug.Log("STARTER PACK: In App Purchase Manger Initialized!!!");
    }

    // Android loads its inventory after billing setup completed
    private void OnAndroidInventoryLoadedSuccess(string productID)
    {
        // Award user against existing purchases
        AwardIAP(productID);
    }

    // A new in App item has been purchased successfully
    private void OnProductPurchased(string productID, bool result, string errorMessage, bool isConsumable)
    {
        // Only successful purchases are awarded; failures are just logged.
        if (result)
        {
            // Purchase successful
            AwardIAP(productID);
        }
        else
        {
            // In app purchase failed
            Debug.Log("STARTER PACK: InApp Purchase Failed. Reason = " + errorMessage);
        }
    }

    /// <summary>
    /// Maps list position to reward: 0 removes ads, and 1 to 4 unlock heroes 1 to 4. An ID that
    /// matches none of the earlier entries needs at least five entries, or indexing throws.
    /// Inventory replays call this on every start, so the reward calls must tolerate repeats.
    /// </summary>
    private void AwardIAP(string purchasedProduct)
    {
        // Award user against purchased item
        Debug.Log("STARTER PACK: Award user against purchased item.");
        // Get all product identifiers
        List<string> products = GetAllProductIDs();

        // 1. Check if it is remove ads in app product
        if (purchasedProduct.Equals(products[0]))
        {
            // Disable all ads
            AdsManager.SharedInstance.DisableAllAds();
        }
        else if (purchasedProduct.Equals(products[1]))
        {
            // Add first hero
            UserHeroController.SharedInstance.OnUserHeroUnlockedSuccessfully(1);
        }
        else if (purchasedProduct.Equals(products[2]))
        {
            // Add second hero
            UserHeroController.SharedInstance.OnUserHeroUnlockedSuccessfully(2);
        }
        else if (purchasedProduct.Equals(products[3]))
        {
            // Add third hero
            UserHeroController.SharedInstance.OnUserHeroUnlockedSuccessfully(3);
        }
        else if (purchasedProduct.Equals(products[4]))
        {
            // Add fourth hero
            UserHeroController.SharedInstance.OnUserHeroUnlockedSuccessfully(4);
        }
    }

}

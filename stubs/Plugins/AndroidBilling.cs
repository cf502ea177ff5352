// Stand-in for the mobile plug-in's Android billing (Google Play in-app purchases), which these machines lack.
// Every purchase answers unpaid; only a test's own call sets PaysPurchases or puts an owned purchase in the Inventory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AndroidNativeSettings
{
    public static AndroidNativeSettings Instance { get; internal set; } = new AndroidNativeSettings();
    public string base64EncodedPublicKey;
}

public class GoogleProductTemplate
{
    public string SKU, Title, Description, LocalizedPrice, PriceCurrencyCode;
    public float Price;
}

public class GooglePurchaseTemplate
{
    public string SKU;
}

public class AndroidInventory
{
    public List<GoogleProductTemplate> Products = new List<GoogleProductTemplate>();
    public List<GooglePurchaseTemplate> Purchases = new List<GooglePurchaseTemplate>();
}

public class BillingResult
{
    public bool IsSuccess;
    public string Message;
    public GooglePurchaseTemplate Purchase;
}

public class AndroidInAppPurchaseManager
{
    public static AndroidInAppPurchaseManager Client { get; private set; } = new AndroidInAppPurchaseManager();

    public static event Action<BillingResult> ActionBillingSetupFinished, ActionRetrieveProducsFinished, ActionProductPurchased, ActionProductConsumed;

    readonly List<string> skus = new List<string>();

    public AndroidInventory Inventory { get; } = new AndroidInventory();

    /// <summary>False: every purchase answers unpaid. Only a test's own call sets it.</summary>
    public bool PaysPurchases;

    public void AddProduct(string sku) => skus.Add(sku);

    public void Connect()
    {
        Debug.Log("Google Play billing connected, key " + AndroidNativeSettings.Instance.base64EncodedPublicKey);
        ActionBillingSetupFinished?.Invoke(new BillingResult { IsSuccess = true });
    }

    /// <summary>Lists a product for each SKU added.</summary>
    public void RetrieveProducDetails()
    {
        Inventory.Products = skus.Select(sku => new GoogleProductTemplate { SKU = sku, Title = sku }).ToList();
        ActionRetrieveProducsFinished?.Invoke(new BillingResult { IsSuccess = true });
    }

    /// <summary>
    /// The result event fires inside this call, before Purchase returns, with no purchase screen.
    /// Google Play billing instead shows its purchase flow and answers later.
    /// </summary>
    public void Purchase(string sku)
    {
        var result = new BillingResult { IsSuccess = PaysPurchases, Message = PaysPurchases ? "paid" : "unpaid", Purchase = new GooglePurchaseTemplate { SKU = sku } };
        if (result.IsSuccess) Inventory.Purchases.Add(result.Purchase);
        Debug.Log("Google Play purchase " + sku + ": " + result.Message);
        ActionProductPurchased?.Invoke(result);
    }

    public void Consume(string sku)
    {
        Inventory.Purchases.RemoveAll(p => p.SKU == sku);
        Debug.Log("Google Play consumed " + sku);
        ActionProductConsumed?.Invoke(new BillingResult { IsSuccess = true, Purchase = new GooglePurchaseTemplate { SKU = sku } });
    }

    internal static void Reset()
    {
        Client = new AndroidInAppPurchaseManager();
        AndroidNativeSettings.Instance = new AndroidNativeSettings();
        ActionBillingSetupFinished = ActionRetrieveProducsFinished = ActionProductPurchased = ActionProductConsumed = null;
    }
}

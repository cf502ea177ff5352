// Stand-in for the mobile plug-in's iOS StoreKit bridge (App Store in-app purchases), which these machines lack.
// Every purchase answers Failed, "unpaid"; only a test's own call sets PaysPurchases or adds to Owned.
using System;
using System.Collections.Generic;
using SA.Common.Models;
using SA.Common.Pattern;
using UnityEngine;

namespace SA.Common.Pattern
{
    public static class Singleton<T> where T : class, new()
    {
        static T instance;

        public static T Instance => instance ?? (instance = new T());

        internal static void Reset() => instance = null;
    }
}

namespace SA.Common.Models
{
    public class Error
    {
        public int Code;
        public string Message;
    }

    public class Result
    {
        public Error Error;
        public bool IsSucceeded => Error == null;
    }
}

namespace SA.IOSNative.Core
{
    public static class IOSNativeUtility
    {
        public static void ShowPreloader() => Debug.Log("Preloader shown");
        public static void HidePreloader() => Debug.Log("Preloader hidden");
    }
}

namespace SA.IOSNative.Security
{
    /// <summary>Only here so that the namespace exists; nothing in it is called.</summary>
    internal static class Namespace { }
}

namespace SA.IOSNative.StoreKit
{
    public enum PurchaseState { Purchased, Restored, Deferred, Failed }

    public class PurchaseResult
    {
        public string ProductIdentifier;
        public PurchaseState State;
        public Error Error;
    }

    public class PaymentManager
    {
        public static event Action<Result> OnStoreKitInitComplete;
        public static event Action<PurchaseResult> OnTransactionComplete;

        readonly List<string> productIds = new List<string>();

        /// <summary>False: every purchase answers unpaid. Only a test's own call sets it.</summary>
        public bool PaysPurchases;

        /// <summary>What RestorePurchases gives back: what was paid for, or what a test's own call added.</summary>
        public readonly List<string> Owned = new List<string>();

        public void AddProductId(string productId) => productIds.Add(productId);

        public void LoadStore()
        {
            Debug.Log("App Store loaded: " + string.Join(", ", productIds));
            OnStoreKitInitComplete?.Invoke(new Result());
        }

        public void BuyProduct(string productId)
        {
            if (PaysPurchases) Owned.Add(productId);
            Debug.Log("App Store purchase " + productId + ": " + (PaysPurchases ? "paid" : "unpaid"));
            Complete(productId, PaysPurchases ? PurchaseState.Purchased : PurchaseState.Failed);
        }

        public void RestorePurchases()
        {
            Debug.Log("App Store restores purchases");
            foreach (string productId in Owned.ToArray()) Complete(productId, PurchaseState.Restored);
        }

        void Complete(string productId, PurchaseState state) => OnTransactionComplete?.Invoke(new PurchaseResult
        {
            ProductIdentifier = productId,
            State = state,
            Error = state == PurchaseState.Failed ? new Error { Message = "unpaid" } : null
        });

        internal static void Reset()
        {
            OnStoreKitInitComplete = null;
            OnTransactionComplete = null;
            Singleton<PaymentManager>.Reset();
        }
    }
}

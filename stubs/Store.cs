// Stand-in for the billing plug-in behind PurchaseUtil.InitUnibill (Unibill's Unibiller): an app
// store that is never paid. A purchase always fails; a restore completes and finds only what was
// bought, which only a test's own MarkBought call can make so.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Unibiller
{
    static readonly Dictionary<string, int> bought = new Dictionary<string, int>();
    public static bool Initialised { get; private set; }

    public static void Initialise()
    {
        Initialised = true;
        Debug.Log("Store: initialised");
    }

    public static void restoreTransactions(Action<bool> onRestored)
    {
        Debug.Log(Initialised ? "Store: restored " + bought.Count + " product(s)" : "Store: restore failed: not initialised");
        if (onRestored != null) onRestored(Initialised);
    }

    public static int GetPurchaseCount(string productId)
    {
        int count;
        return bought.TryGetValue(productId, out count) ? count : 0;
    }

    // The store is not paid, so the purchase never goes through.
    public static void initiatePurchase(string productId, Action<bool> onResult)
    {
        Debug.Log("Store: purchase of " + productId + " failed: payment declined");
        if (onResult != null) onResult(false);
    }

    // For a test's own call only (nothing in src/ or example/ calls it): the product counts as
    // bought, as if paid earlier on this account.
    public static void MarkBought(string productId)
    {
        bought[productId] = GetPurchaseCount(productId) + 1;
        Debug.Log("Store: " + productId + " marked bought");
    }
}

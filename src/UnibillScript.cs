/*
 * Buys a store product by id, and when the store reports the purchase complete it credits the
 * player with the fruit amounts listed for that id under FruitPacks, then saves. The first
 * TryPurchase subscribes both result handlers and initialises the store, and later calls reuse
 * them. Every step is added to a log string and also printed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Buys the fruit packs through Unibill and credits the fruit once a purchase completes.
/// </summary>
public static class UnibillScript
{
	private static bool pInitialised = false;
	private static string pDebugLog = "";

	// Shown by UnibillLogger.
	public static string DebugLogString
	{
		get { return pDebugLog; }
	}

	public static void TryPurchase(string aProductId)
	{
		// The flag is set before subscribing, so the handlers are added only once and each
		// completed purchase is credited once.
		if (!pInitialised)
		{
			pInitialised = true;
			Unibiller.onPurchaseComplete += OnPurchaseComplete;
			Unibiller.onPurchaseFailed += OnPurchaseFailed;
			Unibiller.Initialise();
		}

		foreach (PurchasableItem item in Unibiller.AllPurchasableItems)
		{
			if (item.Id == aProductId)
			{
				Log("Purchasing " + aProductId);
				Unibiller.initiatePurchase(item);
				return;
			}
		}
		Log("Unknown product " + aProductId);
	}

	private static void OnPurchaseComplete(PurchasableItem anItem)
	{
		Log("Purchase complete: " + anItem.Id);
		foreach (KeyValuePair<string, DicEntry> fruit in Data.Shared["FruitPacks"].d[anItem.Id].d)
		{
			GameData.player.playerScript.AddMoney(fruit.Key, fruit.Value.i);
			Log("Credited " + fruit.Value.i + " " + fruit.Key);
		}
		UserData.Save();
	}

	private static void OnPurchaseFailed(PurchasableItem anItem)
	{
		Log("Purchase failed: " + anItem.Id + ", nothing credited");
	}

	private static void Log(string aLine)
	{
		pDebugLog += aLine + "\n";
		Debug.Log("UnibillScript: " + aLine);
	}
}

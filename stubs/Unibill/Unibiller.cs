// Stand-in for Unibill's Unibiller: the store; every purchase answers failed (unpaid) unless a test asks otherwise.
using System;
using UnityEngine;

public static class Unibiller
{
	static readonly PurchasableItem[] mItems = new PurchasableItem[]
	{
		new PurchasableItem("com.jalrira.rhinorushstampede.superfruitpack"),
		new PurchasableItem("com.jalrira.rhinorushstampede.fruitdeluxe"),
		new PurchasableItem("com.jalrira.rhinorushstampede.megafruitload"),
	};

	static bool mInitialised = false;
	static bool mCompleteNextPurchase = false;

	public static event Action<PurchasableItem> onPurchaseComplete;
	public static event Action<PurchasableItem> onPurchaseFailed;

	public static PurchasableItem[] AllPurchasableItems { get { return mItems; } }

	public static void Initialise()
	{
		mInitialised = true;
		Engine.Print("Unibill: initialised");
	}

	public static void initiatePurchase(PurchasableItem item)
	{
		if (mInitialised && mCompleteNextPurchase)
		{
			mCompleteNextPurchase = false;
			Engine.Print("Unibill: purchase " + item.Id + " complete");
			if (onPurchaseComplete != null) onPurchaseComplete(item);
			return;
		}
		Engine.Print("Unibill: purchase " + item.Id + " failed");
		if (onPurchaseFailed != null) onPurchaseFailed(item);
	}

	/// <summary>Test only: the next purchase completes as if paid. Nothing in the game or host calls this.</summary>
	public static void CompleteNextPurchaseForTest()
	{
		mCompleteNextPurchase = true;
	}
}

// Stand-in for the Android AdMob and in-app billing plugin: ads show and close at once; nothing is ever purchased.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleMobileAdInterface
{
	public event Action OnInterstitialLoaded;
	public event Action OnInterstitialClosed;
	public void LoadInterstitialAd() { OnInterstitialLoaded?.Invoke(); }
	public void ShowInterstitialAd() { OnInterstitialClosed?.Invoke(); }
}

public static class AndroidAdMob
{
	public static GoogleMobileAdInterface Client { get; internal set; } = new GoogleMobileAdInterface();
}

public class GoogleProductTemplate
{
	public string SKU;
	public string LocalizedPrice = "";
}

public class AndroidInventory
{
	public List<GoogleProductTemplate> Products = new List<GoogleProductTemplate>();
}

public class BillingResult
{
	public string SKU;
	public bool IsSuccess;
}

public class AndroidInAppPurchaseManager
{
	public static AndroidInAppPurchaseManager Instance { get; private set; } = new AndroidInAppPurchaseManager();

#pragma warning disable CA2255
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void Hook()
	{
		EngineHost.Resetting += () =>
		{
			Instance = new AndroidInAppPurchaseManager();
			AndroidAdMob.Client = new GoogleMobileAdInterface();
		};
	}
#pragma warning restore CA2255

	public AndroidInventory Inventory { get; } = new AndroidInventory();
	public event Action<BillingResult> ActionProductPurchased;

	public void AddProduct(string sku)
	{
		if (!Inventory.Products.Exists(p => p.SKU == sku)) Inventory.Products.Add(new GoogleProductTemplate { SKU = sku });
	}

	// There is no store here: every purchase answers "not purchased".
	public void Purchase(string sku) { ActionProductPurchased?.Invoke(new BillingResult { SKU = sku, IsSuccess = false }); }

	// Test-only: stands for the store confirming a payment. Nothing in src/ or start/ calls it.
	public void CompletePurchase(string sku) { ActionProductPurchased?.Invoke(new BillingResult { SKU = sku, IsSuccess = true }); }
}

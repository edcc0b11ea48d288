// Stand-in for the SmartIAP billing SDK, which cannot be had here. Written from the game's calls.
// There is no store: every purchase goes unpaid. Only the test entry PayForTest reports a payment.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SmartIAPItem
{
	public string sku;
	public float price;
}

public class SmartIAP
{
	private static SmartIAP instance;

	// Called with the sku of a paid purchase.
	public Action<string> OnPurchaseSuccess;

	private readonly Dictionary<string, SmartIAPItem> items = new Dictionary<string, SmartIAPItem>();

	public static SmartIAP Instance()
	{
		if (instance == null)
		{
			instance = new SmartIAP();
		}
		return instance;
	}

	// Adds (or replaces) an item in the catalogue.
	public void AddItem(string sku, float price)
	{
		items[sku] = new SmartIAPItem { sku = sku, price = price };
	}

	public SmartIAPItem GetItemInfo(string sku)
	{
		SmartIAPItem item;
		if (sku != null && items.TryGetValue(sku, out item))
		{
			return item;
		}
		return null;
	}

	public float GetItemPrice(string sku)
	{
		SmartIAPItem item = GetItemInfo(sku);
		return item == null ? 0f : item.price;
	}

	public void Purchase(string sku)
	{
		Debug.Log("SmartIAP: purchase of " + sku + " was not paid (no store here)");
	}

	// Test only: reports sku as paid to the registered success callback.
	public void PayForTest(string sku)
	{
		if (OnPurchaseSuccess != null)
		{
			OnPurchaseSuccess(sku);
		}
	}
}

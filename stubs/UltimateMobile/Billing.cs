// Stand-in for Ultimate Mobile's billing (UM_InAppPurchaseManager.Client) and its settings
// (UltimateMobileSettings): it answers unpaid. Nothing is bought and a purchase finishes unsuccessful,
// unless a test's own call marked the product bought (Client.MarkBoughtForTest). Callbacks run at once.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UM_InAppProduct
{
	public string id;
	public bool IsConsumable;
	public string CurrencyCode;
	public float ActualPriceValue;
	public string AndroidId;
	public string LocalizedPrice;
}

public class UltimateMobileSettings
{
	public static UltimateMobileSettings Instance = new UltimateMobileSettings();

	// The products, as the settings asset lists them: set by the host.
	public List<UM_InAppProduct> InAppProducts = new List<UM_InAppProduct>();

	public UM_InAppProduct GetProductById(string id)
	{
		return InAppProducts.Find(p => p.id == id);
	}
}

public class UM_BillingConnectionResult
{
	public bool isSuccess;
}

public class UM_PurchaseResult
{
	public bool isSuccess;
	public UM_InAppProduct product;
}

public static class UM_InAppPurchaseManager
{
	public static class Client
	{
		public static event Action<UM_BillingConnectionResult> OnServiceConnected;
		public static event Action<UM_PurchaseResult> OnPurchaseFinished;
		public static bool IsConnected { get; private set; }
		static readonly HashSet<string> bought = new HashSet<string>();

		static Client()
		{
			Host.Resetting += () => { OnServiceConnected = null; OnPurchaseFinished = null; IsConnected = false; bought.Clear(); };
		}

		// For tests only: marks a product as bought.
		public static void MarkBoughtForTest(string id) { bought.Add(id); }

		public static void Connect()
		{
			IsConnected = true;
			if (OnServiceConnected != null) OnServiceConnected(new UM_BillingConnectionResult { isSuccess = true });
		}

		// A consumable is used up when bought: it is never owned, and restoring does not give it again.
		public static bool IsProductPurchased(string id) { return bought.Contains(id) && !Consumable(id); }

		static bool Consumable(string id)
		{
			UM_InAppProduct p = UltimateMobileSettings.Instance.GetProductById(id);
			return p != null && p.IsConsumable;
		}

		public static void Purchase(string id)
		{
			Finish(id, bought.Contains(id));
		}

		public static void RestorePurchases()
		{
			foreach (UM_InAppProduct p in UltimateMobileSettings.Instance.InAppProducts)
				if (IsProductPurchased(p.id)) Finish(p.id, true);
		}

		static void Finish(string id, bool success)
		{
			UM_InAppProduct product = UltimateMobileSettings.Instance.GetProductById(id) ?? new UM_InAppProduct { id = id };
			if (OnPurchaseFinished != null) OnPurchaseFinished(new UM_PurchaseResult { isSuccess = success, product = product });
		}
	}
}

// Stand-in for the Prime31 Google Play billing plug-in (GoogleIAB, GoogleIABManager and its events,
// GooglePurchase, GoogleSkuInfo, Prime31.Utils). Billing is supported and the inventory answers, but
// no payment is ever made: a purchase fails as not paid. Only a test's own call to
// GoogleIAB.SetPaidForTest may make purchases complete. Events arrive on the frame after the call,
// as the store's answers do.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class GooglePurchase
{
	public string productId { get; set; }
	public string signature { get; set; }
	public string originalJson { get; set; }
	public override string ToString() { return originalJson; }
}

public class GoogleSkuInfo
{
	public string price { get; set; }
	public string productId { get; set; }
	public long priceAmountMicros { get; set; }
}

public static class GoogleIAB
{
	static bool paid;
	static int orders;
	internal static readonly List<GooglePurchase> owned = new List<GooglePurchase>();

	/// <summary>For tests only: purchases are paid (true) or refused as not paid (false, the default).</summary>
	public static void SetPaidForTest(bool isPaid) { paid = isPaid; }

	public static void enableLogging(bool shouldEnable) { }

	public static void init(string publicKey) { GoogleIABManager.Post(() => GoogleIABManager.billingSupportedEvent?.Invoke()); }

	public static void queryInventory(string[] skus)
	{
		List<GooglePurchase> purchases = owned.ToList();
		List<GoogleSkuInfo> infos = skus.Select(sku =>
		{
			long yen = (new string(sku.Reverse().TakeWhile(char.IsDigit).Reverse().ToArray()) is string n && n != "" ? long.Parse(n) : 1) * 10;
			return new GoogleSkuInfo { productId = sku, price = "¥" + yen, priceAmountMicros = yen * 1000000L };
		}).ToList();
		GoogleIABManager.Post(() => GoogleIABManager.queryInventorySucceededEvent?.Invoke(purchases, infos));
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		if (!paid)
		{
			GoogleIABManager.Post(() => GoogleIABManager.purchaseFailedEvent?.Invoke("The payment was not made", 1));
			return;
		}
		orders++;
		long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		string token = "token." + now + "." + orders;
		string json = MiniJSON.Json.Serialize(new Dictionary<string, object> {
			{ "orderId", "GPA." + now + "-" + orders }, { "packageName", "com.example.casualgame" }, { "productId", sku },
			{ "purchaseTime", now }, { "purchaseState", 0 }, { "developerPayload", developerPayload }, { "purchaseToken", token } });
		string signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(json)));
		GooglePurchase purchase = new GooglePurchase { productId = sku, signature = signature, originalJson = json };
		owned.Add(purchase);
		GoogleIABManager.Post(() => GoogleIABManager.purchaseCompleteAwaitingVerificationEvent?.Invoke(json, signature));
		GoogleIABManager.Post(() => GoogleIABManager.purchaseSucceededEvent?.Invoke(purchase));
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase purchase = owned.FirstOrDefault(p => p.productId == sku);
		if (purchase == null)
		{
			GoogleIABManager.Post(() => GoogleIABManager.consumePurchaseFailedEvent?.Invoke("Item not owned: " + sku));
			return;
		}
		owned.Remove(purchase);
		GoogleIABManager.Post(() => GoogleIABManager.consumePurchaseSucceededEvent?.Invoke(purchase));
	}
}

/// <summary>Holds the billing events; an object of its own delivers them on the next frame.</summary>
public class GoogleIABManager : MonoBehaviour
{
	public static Action billingSupportedEvent;
	public static Action<string> billingNotSupportedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string> queryInventoryFailedEvent;
	public static Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string, int> purchaseFailedEvent;
	public static Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static Action<string> consumePurchaseFailedEvent;

	static GoogleIABManager instance;
	readonly Queue<Action> queue = new Queue<Action>();

	internal static void Post(Action a)
	{
		if (instance == null)
		{
			GameObject go = new GameObject("GoogleIABManager");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<GoogleIABManager>();
		}
		instance.queue.Enqueue(a);
	}

	void Update()
	{
		int n = queue.Count;
		for (int i = 0; i < n; i++) queue.Dequeue()();
	}
}

namespace Prime31
{
	public class MonoBehaviourGUI : MonoBehaviour { }

	public static class Utils
	{
		public static void logObject(object obj)
		{
			if (obj is System.Collections.IEnumerable list && !(obj is string))
				foreach (object item in list) Debug.Log(item);
			else Debug.Log(obj);
		}
	}
}

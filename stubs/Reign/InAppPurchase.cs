// Stand-in for the Reign plugins in-app purchase API: the store initialises, a purchase answers unpaid unless a test marked it paid.
using System.Collections.Generic;

namespace Reign
{
	public enum InAppPurchaseAPIs { WP8_MicrosoftStore, BB10_BlackBerryWorld, iOS_AppleStore, Android_GooglePlay }

	public enum InAppPurchaseTypes { Consumable }

	public delegate void InAppPurchaseBuyCallbackMethod(string inAppID, string receipt, bool succeeded);

	public delegate void InAppPurchaseCreatedCallbackMethod(bool succeeded);

	public class InAppPurchaseID
	{
		public string ID;
		public decimal Price;
		public string CurrencySymbol;
		public InAppPurchaseTypes Type;

		public InAppPurchaseID(string id, decimal price, string currencySymbol, InAppPurchaseTypes type)
		{
			ID = id; Price = price; CurrencySymbol = currencySymbol; Type = type;
		}
	}

	public class InAppPurchaseDesc
	{
		public bool Testing;
		public InAppPurchaseID[] Editor_InAppIDs;
		public InAppPurchaseAPIs WP8_InAppPurchaseAPI;
		public InAppPurchaseID[] WP8_MicrosoftStore_InAppIDs;
		public InAppPurchaseAPIs BB10_InAppPurchaseAPI;
		public InAppPurchaseID[] BB10_BlackBerryWorld_InAppIDs;
		public InAppPurchaseAPIs iOS_InAppPurchaseAPI;
		public InAppPurchaseID[] iOS_AppleStore_InAppIDs;
		public string iOS_AppleStore_SharedSecretKey;
		public InAppPurchaseAPIs Android_InAppPurchaseAPI;
		public InAppPurchaseID[] Android_GooglePlay_InAppIDs;
		public string Android_GooglePlay_Base64Key;
		public InAppPurchaseID[] Android_Amazon_InAppIDs;
	}

	public class InAppPurchaseAPI
	{
		public void Buy(string inAppID, InAppPurchaseBuyCallbackMethod purchasedCallback)
		{
			bool paid = InAppPurchaseManager.paid.Contains(inAppID);
			if (purchasedCallback != null) purchasedCallback(inAppID, paid ? "test-receipt-" + inAppID : null, paid);
		}
	}

	public static class InAppPurchaseManager
	{
		internal static readonly HashSet<string> paid = new HashSet<string>();

		public static InAppPurchaseAPI MainInAppAPI { get; private set; }

		public static InAppPurchaseAPI Init(InAppPurchaseDesc desc, InAppPurchaseCreatedCallbackMethod createdCallback)
		{
			// The description is ignored and the callback gets true at once; Reign sets up the
			// store API for the running platform from it.
			MainInAppAPI = new InAppPurchaseAPI();
			if (createdCallback != null) createdCallback(true);
			return MainInAppAPI;
		}

		// Only tests call this: the next purchases of that item are answered as paid.
		public static void SetPaidForTest(string inAppID) { paid.Add(inAppID); }
	}
}

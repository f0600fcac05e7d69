// Stands in for the Soomla store plug-in (billing): an unpaid store; only tests may switch it to paid.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		VirtualGood[] GetGoods();
	}

	public class MarketItem
	{
		public string ProductId;
		public double Price;
		public string MarketPriceAndCurrency;
		public string MarketCurrencyCode;
		public string MarketTitle;

		public MarketItem(string productId, double price)
		{
			ProductId = productId;
			Price = price;
		}
	}

	public class PurchasableVirtualItem
	{
		public string Name;
		public string Description;
		public string ItemId;
		public MarketItem MarketItem;

		public override string ToString() { return ItemId; }
	}

	public class VirtualGood : PurchasableVirtualItem
	{
		public VirtualGood(string name, string description, string itemId, MarketItem marketItem)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
			MarketItem = marketItem;
		}

		public int GetBalance()
		{
			int balance;
			StoreInventory.Balances.TryGetValue(ItemId, out balance);
			return balance;
		}
	}

	public class EquippableVG : VirtualGood
	{
		public EquippableVG(string name, string description, string itemId, MarketItem marketItem) : base(name, description, itemId, marketItem) { }
	}

	public class UpgradeVG : VirtualGood
	{
		public UpgradeVG(string name, string description, string itemId, MarketItem marketItem) : base(name, description, itemId, marketItem) { }
	}

	public class VirtualCurrency { }

	public static class SoomlaStore
	{
		/// <summary>For tests only: true makes purchases succeed (default false: every purchase is cancelled).</summary>
		public static bool TestPaid;
		internal static Dictionary<string, VirtualGood> Goods = new Dictionary<string, VirtualGood>();

		public static void Initialize(IStoreAssets assets)
		{
			Goods.Clear();
			foreach (VirtualGood good in assets.GetGoods())
				Goods[good.ItemId] = good;
			Debug.Log("Soomla: store initialized with " + Goods.Count + " goods");
			// Initialization always reports billing as supported, one frame later; real Soomla
			// asks the store's billing service and can raise OnBillingNotSupported instead.
			PluginLater.Next(StoreEvents.Initialized);
		}

		public static void RestoreTransactions()
		{
			PluginLater.Run(StoreEvents.Restore());
		}
	}

	public static class StoreInventory
	{
		/// <summary>
		/// Balances live only in this in-memory dictionary and are lost when the process ends,
		/// while Soomla keeps them in its own storage.
		/// </summary>
		internal static Dictionary<string, int> Balances = new Dictionary<string, int>();

		public static void BuyItem(string itemId)
		{
			PluginLater.Run(StoreEvents.Purchase(itemId));
		}
	}

	public static class StoreEvents
	{
		public delegate void Action();

		public static event Action OnSoomlaStoreInitialized;
		public static event Action OnBillingSupported;
		public static event Action OnBillingNotSupported;
		public static event Action OnRestoreTransactionsStarted;
		public static event Action OnIabServiceStarted;
		public static event Action OnIabServiceStopped;
		public static event System.Action<bool> OnRestoreTransactionsFinished;
		public static event System.Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static event System.Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
		public static event System.Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		public static event System.Action<PurchasableVirtualItem> OnMarketRefund;
		public static event System.Action<PurchasableVirtualItem> OnItemPurchaseStarted;
		public static event System.Action<PurchasableVirtualItem, string> OnItemPurchased;
		public static event System.Action<EquippableVG> OnGoodEquipped;
		public static event System.Action<EquippableVG> OnGoodUnEquipped;
		public static event System.Action<VirtualGood, UpgradeVG> OnGoodUpgrade;
		public static event System.Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
		public static event System.Action<VirtualGood, int, int> OnGoodBalanceChanged;
		public static event System.Action<string> OnUnexpectedErrorInStore;
		public static event System.Action<List<MarketItem>> OnMarketItemsRefreshFinished;

		internal static void Initialized()
		{
			if (OnBillingSupported != null) OnBillingSupported();
			if (OnSoomlaStoreInitialized != null) OnSoomlaStoreInitialized();
			List<MarketItem> items = new List<MarketItem>();
			foreach (VirtualGood good in SoomlaStore.Goods.Values) {
				MarketItem m = good.MarketItem;
				// The currency code and price text are fixed here (JPY, and "¥" followed by the
				// price), where Soomla fills them from the market's item details.
				m.MarketCurrencyCode = "JPY";
				m.MarketPriceAndCurrency = "¥" + m.Price;
				m.MarketTitle = good.Name;
				items.Add(m);
			}
			if (OnMarketItemsRefreshFinished != null) OnMarketItemsRefreshFinished(items);
		}

		internal static IEnumerator Purchase(string itemId)
		{
			yield return null;
			VirtualGood good;
			if (!SoomlaStore.Goods.TryGetValue(itemId, out good)) {
				if (OnUnexpectedErrorInStore != null) OnUnexpectedErrorInStore("No item with id " + itemId);
				yield break;
			}
			if (OnMarketPurchaseStarted != null) OnMarketPurchaseStarted(good);
			yield return null;
			// No billing service is contacted: unless TestPaid is set, each purchase of a known
			// item ends in OnMarketPurchaseCancelled, unlike Soomla, which waits for the market's
			// answer.
			if (!SoomlaStore.TestPaid) {
				Engine.Print("Store: purchase of " + itemId + " cancelled (not paid)");
				if (OnMarketPurchaseCancelled != null) OnMarketPurchaseCancelled(good);
				yield break;
			}
			Engine.Print("Store: purchased " + itemId);
			int balance = good.GetBalance() + 1;
			StoreInventory.Balances[itemId] = balance;
			if (OnMarketPurchase != null) OnMarketPurchase(good, "token-" + itemId + "-" + balance, new Dictionary<string, string>());
			if (OnGoodBalanceChanged != null) OnGoodBalanceChanged(good, balance, 1);
			if (OnItemPurchased != null) OnItemPurchased(good, "");
		}

		internal static IEnumerator Restore()
		{
			// Nothing is fetched from the market; restoring only sums the in-memory balances and
			// always reports success.
			yield return null;
			if (OnRestoreTransactionsStarted != null) OnRestoreTransactionsStarted();
			yield return null;
			int owned = 0;
			foreach (int b in StoreInventory.Balances.Values)
				owned += b;
			Engine.Print("Store: restore finished, " + owned + " goods owned");
			if (OnRestoreTransactionsFinished != null) OnRestoreTransactionsFinished(true);
		}
	}
}

namespace Soomla.Store.Example
{
	public class ExampleWindow : MonoBehaviour
	{
		static ExampleWindow window;
		static object handler;

		public static void OpenWindow()
		{
			if (window == null)
				window = new GameObject("ExampleWindow").AddComponent<ExampleWindow>();
			window.gameObject.SetActive(true);
			if (handler == null)
				handler = System.Activator.CreateInstance(System.Type.GetType("Soomla.Store.Example.ExampleEventHandler, Assembly-CSharp"));
			Engine.Print("Store example window opened");
		}
	}
}

// Stand-in for the Soomla Unity store (Soomla.Store): SoomlaStore, StoreInventory and StoreEvents. Purchases are answered unpaid unless a test calls SoomlaStore.PayNextPurchase.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soomla.Store
{
	public static class SoomlaStore
	{
		internal static IStoreAssets assets;
		internal static string payOrderId;

		public static void Initialize(IStoreAssets storeAssets) { assets = storeAssets; }
		/// <summary>
		/// These bodies are empty, so no billing service is started or stopped.
		/// </summary>
		public static void StartIabServiceInBg() { }
		public static void StopIabServiceInBg() { }
		public static void PayNextPurchase(string orderId) { payOrderId = orderId; }
		public static void Reset() { assets = null; payOrderId = null; }
	}

	public static class StoreInventory
	{
		public static void BuyItem(string itemId)
		{
			// No market is ever reached: the outcome depends only on PayNextPurchase, which covers
			// one purchase and is then cleared, and an itemId missing from the assets throws.
			PurchasableVirtualItem pvi = SoomlaStore.assets.GetCurrencyPacks().Concat<PurchasableVirtualItem>(SoomlaStore.assets.GetGoods()).First(i => i.ItemId == itemId);
			StoreEvents.OnMarketPurchaseStarted?.Invoke(pvi);
			Console.WriteLine("[store] buy " + itemId);
			string orderId = SoomlaStore.payOrderId;
			SoomlaStore.payOrderId = null;
			if (orderId == null)
			{
				Console.WriteLine("[store] purchase cancelled " + itemId);
				StoreEvents.OnMarketPurchaseCancelled?.Invoke(pvi);
				return;
			}
			Console.WriteLine("[store] purchase paid " + itemId);
			StoreEvents.OnMarketPurchase?.Invoke(pvi, "", new Dictionary<string, string> {
				{ "originalJson", "{\"orderId\":\"" + orderId + "\",\"productId\":\"" + itemId + "\",\"purchaseState\":0}" },
				{ "signature", "stand-in" },
				{ "orderId", orderId } });
		}
	}

	public static class StoreEvents
	{
		public static Action<int> OnUnexpectedStoreError;
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static Action<PurchasableVirtualItem> OnMarketRefund, OnMarketPurchaseStarted, OnItemPurchaseStarted, OnMarketPurchaseCancelled;
		public static Action<PurchasableVirtualItem, string> OnItemPurchased;
		public static Action<EquippableVG> OnGoodEquipped, OnGoodUnEquipped;
		public static Action<VirtualGood, UpgradeVG> OnGoodUpgrade;
		public static Action OnBillingSupported, OnBillingNotSupported, OnRestoreTransactionsStarted, OnSoomlaStoreInitialized;
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
		public static Action<VirtualGood, int, int> OnGoodBalanceChanged;
		public static Action<bool> OnRestoreTransactionsFinished;

		public static void Reset()
		{
			foreach (var f in typeof(StoreEvents).GetFields()) f.SetValue(null, null);
		}
	}
}

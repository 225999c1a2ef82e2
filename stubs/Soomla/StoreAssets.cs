// Stand-in for the Soomla Unity store's asset types (Soomla.Store): the items a store is initialized with.
namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public class VirtualCurrency
	{
		/// <summary>
		/// The constructor ignores all its arguments, so currencies keep no name or id here.
		/// </summary>
		public VirtualCurrency(string name, string description, string itemId) { }
	}

	public class VirtualCategory { }

	public class PurchasableVirtualItem
	{
		public string ItemId;
		public PurchaseType PurchaseType;
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		/// <summary>
		/// Only itemId and purchaseType are kept; the amount and currency id are dropped.
		/// </summary>
		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
		{
			ItemId = itemId;
			PurchaseType = purchaseType;
		}
	}

	public class VirtualGood : PurchasableVirtualItem { }
	public class EquippableVG : VirtualGood { }
	public class UpgradeVG : VirtualGood { }

	public class PurchaseType { }

	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;
		public PurchaseWithMarket(string productId, double price) { MarketItem = new MarketItem(productId, price); }
	}

	public class MarketItem
	{
		public string ProductId, MarketPriceAndCurrency, MarketCurrencyCode, MarketTitle, MarketDescription;
		public long MarketPriceMicros;

		public MarketItem(string productId, double price)
		{
			ProductId = MarketTitle = MarketDescription = productId;
			MarketCurrencyCode = "IDR";
			MarketPriceAndCurrency = "Rp " + price;
			MarketPriceMicros = (long)(price * 1000000);
		}
	}
}

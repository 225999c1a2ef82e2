using Soomla;
using Soomla.Store;

namespace Soomla.Store.PlayStore
{ 
	public class PlayStoreAssets : IStoreAssets
    {
	
		public static readonly string ID_COIN_PACK_1 = "coinpack1";
		public static readonly string ID_COIN_PACK_2 = "coinpack2";
		public static readonly string ID_COIN_PACK_3 = "coinpack3";
        public static readonly string ID_REMOVEADS = "removeads";



        public static readonly int AMOUNT_COIN_PACK_1 = 5000;
        public static readonly int AMOUNT_COIN_PACK_2 = 17000;
        public static readonly int AMOUNT_COIN_PACK_3 = 30000;

		public static VirtualCurrency COIN_CURRENCY = new VirtualCurrency(
			"coins",                               // name
			"",                                  // description
			"coin_currency"                                 // item id
		);


        VirtualCurrencyPack[] vg;
        public PlayStoreAssets()
        {
            vg = new VirtualCurrencyPack[4];
            VirtualCurrencyPack cp1 = new VirtualCurrencyPack(
                  "coinpack 1",                                   // name
                  "coinpack 1",                        // description
                  ID_COIN_PACK_1,                           // item id
            AMOUNT_COIN_PACK_1,                              // number of currencies in the pack
            "coin_currency",                                 // the currency associated with this pack
                new PurchaseWithMarket(
                    ID_COIN_PACK_1,                  // the market's item id
                    13700));
            vg[0] = cp1;
            cp1 = new VirtualCurrencyPack(
                 "coinpack 2",                                   // name
                 "coinpack 2",                        // description
                 ID_COIN_PACK_2,                           // item id
           AMOUNT_COIN_PACK_2,                              // number of currencies in the pack
           "coin_currency",                                 // the currency associated with this pack
                new PurchaseWithMarket(
                    ID_COIN_PACK_2,                  // the market's item id
                    41200));
            vg[1] = cp1;
            cp1 = new VirtualCurrencyPack(
                "coinpack 3",                                   // name
                "coinpack 3",                        // description
                ID_COIN_PACK_3,                           // item id
          AMOUNT_COIN_PACK_3,                              // number of currencies in the pack
          "coin_currency",                                 // the currency associated with this pack
                new PurchaseWithMarket(
                    ID_COIN_PACK_3,                  // the market's item id
                    68700));
            vg[2] = cp1;
            cp1 = new VirtualCurrencyPack(
                "remove ads",                                   // name
                "remove ads",                        // description
                ID_REMOVEADS,                           // item id
          0,                              // number of currencies in the pack
          "coin_currency",                                 // the currency associated with this pack
                new PurchaseWithMarket(
                    ID_REMOVEADS,                  // the market's item id
                    34200));
            vg[3] = cp1;
        }

        public int GetVersion() { return 3; }
        public VirtualCurrency[] GetCurrencies() 
        {return new VirtualCurrency[] { COIN_CURRENCY };}
        public VirtualGood[] GetGoods()
        {return new VirtualGood[]{};}
        public VirtualCurrencyPack[] GetCurrencyPacks() 
        {return vg;}
        public VirtualCategory[] GetCategories() 
        {return new VirtualCategory[]{};}
	}
}

using Soomla;
using Soomla.Store;

/// <summary>
/// 定义物品，货币，货币包类型和数量 
/// (Some Remarks:
/// A Consumable Good can be a CoinPack(金币包), a FoodExp, CharactorExp;
/// currently, full blood and armor are not actual goods in code design, 
/// have to design as control logic which may not in the same class area)
/// </summary>
public class ZCStoreAssets : IStoreAssets {
	
	/// <summary>
	/// Every pack below names its currency by this id; the id must match an entry returned by
	/// GetCurrencies.
	/// </summary>
	public const string ZC2_CURRENCY_COIN_ID = "currency_coin";//游戏币id
	public const string ZC2_CURRENCY_GEM_ID = "currency_gem";//游戏石头币id

	/// <summary>
	/// Item id of the lifetime good below, which is bought with 0 coins.
	/// </summary>
	public const string NO_ADS_ID = "no_ads";	//让所有的广告都无效id
    /// <summary>
    /// In-game id of the discount pack; its market product id is ZC2_DISCOUNT_GOODS1_ID, a
    /// different constant.
    /// </summary>
    public const string DISCOUNT_GOODS1_ID = "discount_goods1"; //游戏折扣商品

	/// <summary>
	/// Pack ids are the in-game item ids; each pack is bought through the matching market id in the
	/// PCM and PGM lists.
	/// </summary>
	public const string ZC2_PACK_COIN_ZERO_ID = "packcoin_zero";//游戏币packid for test
	public const string ZC2_PACK_COIN_ONE_ID = "packcoin_one";//游戏币packid
	public const string ZC2_PACK_COIN_TWO_ID = "packcoin_two";//游戏币packid
	public const string ZC2_PACK_COIN_THREE_ID = "packcoin_three";//游戏币packid
	public const string ZC2_PACK_COIN_FOUR_ID = "packcoin_four";//游戏币packid
	public const string ZC2_PACK_COIN_FIVE_ID = "packcoin_five";//游戏币packid
	public const string ZC2_PACK_COIN_SIX_ID = "packcoin_six";//游戏币packid

	/// <summary>
	/// Gem pack ids follow the same ZERO to SIX scheme as the coin packs.
	/// </summary>
	public const string ZC2_PACK_GEM_ZERO_ID = "packgem_zero";//游戏石头packid for test
	public const string ZC2_PACK_GEM_ONE_ID = "packgem_one";//游戏石头packid
	public const string ZC2_PACK_GEM_TWO_ID = "packgem_two";//游戏石头packid
	public const string ZC2_PACK_GEM_THREE_ID = "packgem_three";//游戏石头packid
	public const string ZC2_PACK_GEM_FOUR_ID = "packgem_four";//游戏石头packid
	public const string ZC2_PACK_GEM_FIVE_ID = "packgem_five";//游戏石头packid
	public const string ZC2_PACK_GEM_SIX_ID = "packgem_six";//游戏石头packid

	/// <summary>
	/// These strings are passed to PurchaseWithMarket as product ids; the index in each name
	/// matches the pack with the same index.
	/// </summary>
	public const string ZC2_PCM_ZERO_ID = "dorsano.angelsrevenge.coin0";//游戏金币产品packid for test
	public const string ZC2_PCM_ONE_ID = "dorsano.angelsrevenge.coin1";
	public const string ZC2_PCM_TWO_ID = "dorsano.angelsrevenge.coin2";
	public const string ZC2_PCM_THREE_ID = "dorsano.angelsrevenge.coin3";
	public const string ZC2_PCM_FOUR_ID = "dorsano.angelsrevenge.coin4";
	public const string ZC2_PCM_FIVE_ID = "dorsano.angelsrevenge.coin5";
	public const string ZC2_PCM_SIX_ID = "dorsano.angelsrevenge.coin6";

	/// <summary>
	/// Gem product ids pair with gem packs by the same index.
	/// </summary>
	public const string ZC2_PGM_ZERO_ID = "dorsano.angelsrevenge.gem0";//游戏石头产品packid for test
	public const string ZC2_PGM_ONE_ID = "dorsano.angelsrevenge.gem1";
	public const string ZC2_PGM_TWO_ID = "dorsano.angelsrevenge.gem2";
	public const string ZC2_PGM_THREE_ID = "dorsano.angelsrevenge.gem3";
	public const string ZC2_PGM_FOUR_ID = "dorsano.angelsrevenge.gem4";
	public const string ZC2_PGM_FIVE_ID = "dorsano.angelsrevenge.gem5";
	public const string ZC2_PGM_SIX_ID = "dorsano.angelsrevenge.gem6";

	//游戏折扣产品
	public const string ZC2_DISCOUNT_GOODS1_ID = "dorsano.angelsrevenge.discount1";

	/** Virtual Currencies **/
	
	public static VirtualCurrency ZC2_COIN = new VirtualCurrency(
		"Coin",													// name
		"game coin currency",							// description
		ZC2_CURRENCY_COIN_ID							// item id
	);
	
	public static VirtualCurrency ZC2_GEM = new VirtualCurrency(
		"Gem",													// name
		"game gem currency",							// description
		ZC2_CURRENCY_GEM_ID							// item id
	);
	
	/** Virtual Currency Packs **/
	
	public static VirtualCurrencyPack ZC2_PACKCOIN_ZERO = new VirtualCurrencyPack(
		"1000 Coins",                                       // name
		"Pack of 1000 coin currency units",                 // description
		ZC2_PACK_COIN_ZERO_ID,                                  // item id
		1000,                                                   // number of currencies in the pack
		ZC2_CURRENCY_COIN_ID,                                  // the currency associated with this pack
		new PurchaseWithMarket(ZC2_PCM_ZERO_ID, 0.99)
	);
	/// <summary>
	/// Coin tiers: ZERO 1000 for 0.99, ONE 3000 for 1.99, TWO 20000 for 4.99, THREE 48000 for 9.99,
	/// FOUR 120000 for 19.99, FIVE 400000 for 49.99.
	/// </summary>
	public static VirtualCurrencyPack ZC2_PACKCOIN_ONE = new VirtualCurrencyPack(
		"3000 Coins",                                       // name
		"Pack of 3000 coin currency units",                 // description
		ZC2_PACK_COIN_ONE_ID,                                  // item id
		3000,                                                   // number of currencies in the pack
		ZC2_CURRENCY_COIN_ID,                                  // the currency associated with this pack
		new PurchaseWithMarket(ZC2_PCM_ONE_ID, 1.99)
	);
	public static VirtualCurrencyPack ZC2_PACKCOIN_TWO = new VirtualCurrencyPack(
		"20000 Coins",                                       // name
		"Pack of 20000 coin currency units",                 // description
		ZC2_PACK_COIN_TWO_ID,                                  // item id
		20000,                                                   // number of currencies in the pack
		ZC2_CURRENCY_COIN_ID,                                  // the currency associated with this pack
		new PurchaseWithMarket(ZC2_PCM_TWO_ID, 4.99)
	);
	public static VirtualCurrencyPack ZC2_PACKCOIN_THREE = new VirtualCurrencyPack(
		"48000 Coins",                                       // name
		"Pack of 48000 coin currency units",                 // description
		ZC2_PACK_COIN_THREE_ID,                                  // item id
		48000,                                                   // number of currencies in the pack
		ZC2_CURRENCY_COIN_ID,                                  // the currency associated with this pack
		new PurchaseWithMarket(ZC2_PCM_THREE_ID, 9.99)
	);
	public static VirtualCurrencyPack ZC2_PACKCOIN_FOUR = new VirtualCurrencyPack(
		"120000 Coins",                                       // name
		"Pack of 120000 coin currency units",                 // description
		ZC2_PACK_COIN_FOUR_ID,                                  // item id
		120000,                                                   // number of currencies in the pack
		ZC2_CURRENCY_COIN_ID,                                  // the currency associated with this pack
		new PurchaseWithMarket(ZC2_PCM_FOUR_ID, 19.99)
	);
	public static VirtualCurrencyPack ZC2_PACKCOIN_FIVE = new VirtualCurrencyPack(
		"400000 Coins",                                       // name
		"Pack of 400000 coin currency units",                 // description
		ZC2_PACK_COIN_FIVE_ID,                                  // item id
		400000,                                                   // number of currencies in the pack
		ZC2_CURRENCY_COIN_ID,                                  // the currency associated with this pack
		new PurchaseWithMarket(ZC2_PCM_FIVE_ID, 49.99)
	);
	/// <summary>
	/// SIX is priced 2.99, between ONE and TWO, although it comes last by name.
	/// </summary>
	public static VirtualCurrencyPack ZC2_PACKCOIN_SIX = new VirtualCurrencyPack(
		"8000 Coins",                                       // name
		"Pack of 8000 coin currency units",                 // description
		ZC2_PACK_COIN_SIX_ID,                                  // item id
		8000,                                                   // number of currencies in the pack
		ZC2_CURRENCY_COIN_ID,                                  // the currency associated with this pack
		new PurchaseWithMarket(ZC2_PCM_SIX_ID, 2.99)
	);

	/// <summary>
	/// Each gem pack holds one hundredth of the coin pack at the same index and price, for example
	/// 10 gems against 1000 coins at 0.99.
	/// </summary>
	public static VirtualCurrencyPack ZC2_PACKGEM_ZERO = new VirtualCurrencyPack(
		"10 Gems",                                       // name
		"Pack of 10 gem currency units",                 // description
		ZC2_PACK_GEM_ZERO_ID,                                  // item id
		10,                                                   // number of currencies in the pack
		ZC2_CURRENCY_GEM_ID,                                  // the currency associated with this pack
		new PurchaseWithMarket(ZC2_PGM_ZERO_ID, 0.99)
	);
	public static VirtualCurrencyPack ZC2_PACKGEM_ONE = new VirtualCurrencyPack(
		"30 Gems",                                       // name
		"Pack of 30 gem currency units",                 // description
		ZC2_PACK_GEM_ONE_ID,                                  // item id
		30,                                                   // number of currencies in the pack
		ZC2_CURRENCY_GEM_ID,                                  // the currency associated with this pack
		new PurchaseWithMarket(ZC2_PGM_ONE_ID, 1.99)
	);
	public static VirtualCurrencyPack ZC2_PACKGEM_TWO = new VirtualCurrencyPack(
		"200 Gems",                                       // name
		"Pack of 200 gem currency units",                 // description
		ZC2_PACK_GEM_TWO_ID,                                  // item id
		200,                                                   // number of currencies in the pack
		ZC2_CURRENCY_GEM_ID,                                  // the currency associated with this pack
		new PurchaseWithMarket(ZC2_PGM_TWO_ID, 4.99)
	);
	public static VirtualCurrencyPack ZC2_PACKGEM_THREE = new VirtualCurrencyPack(
		"480 Gems",                                       // name
		"Pack of 480 gem currency units",                 // description
		ZC2_PACK_GEM_THREE_ID,                                  // item id
		480,                                                   // number of currencies in the pack
		ZC2_CURRENCY_GEM_ID,                                  // the currency associated with this pack
        new PurchaseWithMarket(ZC2_PGM_THREE_ID, 9.99)
	);
	public static VirtualCurrencyPack ZC2_PACKGEM_FOUR = new VirtualCurrencyPack(
		"1200 Gems",                                       // name
		"Pack of 1200 gem currency units",                 // description
		ZC2_PACK_GEM_FOUR_ID,                                  // item id
		1200,                                                   // number of currencies in the pack
		ZC2_CURRENCY_GEM_ID,                                  // the currency associated with this pack
		new PurchaseWithMarket(ZC2_PGM_FOUR_ID, 19.99)
	);
	public static VirtualCurrencyPack ZC2_PACKGEM_FIVE = new VirtualCurrencyPack(
		"4000 Gems",                                       // name
		"Pack of 4000 gem currency units",                 // description
		ZC2_PACK_GEM_FIVE_ID,                                  // item id
		4000,                                                   // number of currencies in the pack
		ZC2_CURRENCY_GEM_ID,                                  // the currency associated with this pack
		new PurchaseWithMarket(ZC2_PGM_FIVE_ID, 49.99)
	);
	/// <summary>
	/// 80 gems for 2.99, one hundredth of the 8000 coins in the coin pack SIX.
	/// </summary>
	public static VirtualCurrencyPack ZC2_PACKGEM_SIX = new VirtualCurrencyPack(
		"80 Gems",                                       // name
		"Pack of 80 gem currency units",                 // description
		ZC2_PACK_GEM_SIX_ID,                                  // item id
		80,                                                   // number of currencies in the pack
		ZC2_CURRENCY_GEM_ID,                                  // the currency associated with this pack
		new PurchaseWithMarket(ZC2_PGM_SIX_ID, 2.99)
	);


    //折扣产品
    public static VirtualCurrencyPack ZC2_DISCOUNT_GOODS_ONE = new VirtualCurrencyPack(
        "1000 Gems + 100000 Coins",                                      // name
        "1000 Gems + 100000 Coins",              // description
        DISCOUNT_GOODS1_ID,                                  // item id
        1000,                                                   // number of currencies in the pack
        ZC2_CURRENCY_GEM_ID,                                  // the currency associated with this pack
        new PurchaseWithMarket(ZC2_DISCOUNT_GOODS1_ID, 29.99)
    );

	/** Virtual Goods 该代码删除所有广告，没适应游戏*/
	
	public static LifetimeVG ZC2_NO_ADS = new LifetimeVG (
		"no ads", 										// name
		"Remove ads by purchaing any goods.", 			// description
		NO_ADS_ID, 										// item id
		new PurchaseWithVirtualItem(ZC2_CURRENCY_COIN_ID, 0));	// the way this virtual good is purchased

	/** IStoreAssets **/
	
	// see parent.GetVersion()
	public int GetVersion() {
		return 0;
	}

    // 货币币种
	public VirtualCurrency[] GetCurrencies() {
		// Every currency id used by a pack must appear here; the packs use only these two.
		return new VirtualCurrency[]{ZC2_COIN,ZC2_GEM};
	}

	// 游戏物品本游戏无
	public VirtualGood[] GetGoods() {
		// The no-ads lifetime good is the only good.
		return new VirtualGood[] {ZC2_NO_ADS};
	}

    //货币包
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		// Returned in id order ZERO to SIX for coins and then gems, followed by the discount pack.
		return new VirtualCurrencyPack[] { 
			ZC2_PACKCOIN_ZERO, ZC2_PACKCOIN_ONE, ZC2_PACKCOIN_TWO, 
			ZC2_PACKCOIN_THREE, ZC2_PACKCOIN_FOUR, ZC2_PACKCOIN_FIVE,
			ZC2_PACKCOIN_SIX,
			ZC2_PACKGEM_ZERO, ZC2_PACKGEM_ONE, ZC2_PACKGEM_TWO, 
			ZC2_PACKGEM_THREE, ZC2_PACKGEM_FOUR, ZC2_PACKGEM_FIVE,
			ZC2_PACKGEM_SIX,ZC2_DISCOUNT_GOODS_ONE
		};
	}
    
	//游戏分类，本游戏无
	public VirtualCategory[] GetCategories() {
		// Returns an empty array rather than null when there are no categories.
		return new VirtualCategory[] {};
	}
}

using UnityEngine;
using Soomla.Store;

namespace Soomla.Store {
	/// <summary>
	/// This class defines our game's economy, which includes currencies,
	/// plus the helper methods to get must-have info.
	/// </summary>
	public class ZombieAssets : IStoreAssets
	{
		/** Static Final Members **/
		public static VirtualCurrency CASH = new VirtualCurrency(
			"Cash", 
			"Cash currency", 
			"cash_id"
			);
		public static VirtualCurrencyPack HUND_COIN_PACK = new VirtualCurrencyPack(
			"100 Coins",
			"100 coin currency units",
			"coins_100_ID",                                                                                                         // item id
			100,                                                                                                                                // number of currencies in the pack
			"coin_currency_ID",                                                 // the currency associated with this pack
			new PurchaseWithMarket("coins_100_PROD_ID", 1.99));
		/// <summary>
		/// Each pack adds to the CASH balance through "cash_id", and the market product id must
		/// match the store listing. At 1000 cash per item, this pack buys 10 grenades for 1.99.
		/// </summary>
		public static VirtualCurrencyPack TEN_K_PACK = new VirtualCurrencyPack(
			"$10,000",
			"10,000 in cash",
			"cash_10k_id",                                                                                                         // item id
			10000,                                                                                                                                // number of currencies in the pack
			"cash_id",                                                 // the currency associated with this pack
			new PurchaseWithMarket("10.000_cash", 1.99));
		public static VirtualCurrencyPack FIFTY_K_PACK = new VirtualCurrencyPack(
			"$50,000",
			"50,000 in cash",
			"cash_50k_id",                                                                                                         // item id
			50000,                                                                                                                                // number of currencies in the pack
			"cash_id",                                                 // the currency associated with this pack
			new PurchaseWithMarket("50.000_cash", 4.99));
		public static VirtualCurrencyPack QUARTER_MILLION_PACK = new VirtualCurrencyPack(
			"$250,000",
			"250,000 in cash",
			"cash_250k_id",                                                                                                         // item id
			250000,                                                                                                                                // number of currencies in the pack
			"cash_id",                                                 // the currency associated with this pack
			new PurchaseWithMarket("250.000_cash", 14.99));
		/// <summary>
		/// This pack gives 100 times the cash of TEN_K_PACK for about 12.5 times its price, enough
		/// for 1000 items.
		/// </summary>
		public static VirtualCurrencyPack MILLION_PACK = new VirtualCurrencyPack(
			"$1,000,000",
			"1,000,000 in cash",
			"cash_1000k_id",                                                                                                         // item id
			1000000,                                                                                                                                // number of currencies in the pack
			"cash_id",                                                 // the currency associated with this pack
			new PurchaseWithMarket("1.000.000_cash", 24.99));

		/// <summary>
		/// Soomla compares this number to decide whether saved asset data must be refreshed, so
		/// raise it whenever the economy changes.
		/// </summary>
		public int GetVersion() {
			return 0;
		}

		public VirtualCurrency[] GetCurrencies() {
			return new VirtualCurrency[]{CASH};
		}

		/// <summary>
		/// Grenades and health packs are not Soomla goods. AmmoManager holds them, and StoreManager
		/// deducts cash for them with TakeItem.
		/// </summary>
		public VirtualGood[] GetGoods() {
			return new VirtualGood[]{};
		}

		public VirtualCurrencyPack[] GetCurrencyPacks() {
			// Only these four packs are registered, and StoreManager buys each of them by its
			// ItemId.
			return new VirtualCurrencyPack[]{TEN_K_PACK, FIFTY_K_PACK, QUARTER_MILLION_PACK, MILLION_PACK};
		}

		public VirtualCategory[] GetCategories() {
			return new VirtualCategory[]{};
		}
	}
}

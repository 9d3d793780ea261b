// Stand-in for the store SDK (Soomla.Store): the economy's items, balances kept in PlayerPrefs, and
// the store's events. A market purchase is a billing call: this stand-in always answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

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

	public abstract class VirtualItem
	{
		public string Name, Description, ItemId;
		protected VirtualItem(string name, string description, string itemId)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
		}
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	public abstract class PurchaseType { }

	public class PurchaseWithMarket : PurchaseType
	{
		public string ProductId;
		public double Price;
		public PurchaseWithMarket(string productId, double price) { ProductId = productId; Price = price; }
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;
		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId) { PurchaseType = purchaseType; }
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount;
		public string CurrencyItemId;
		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { CurrencyAmount = currencyAmount; CurrencyItemId = currencyItemId; }
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCategory { }

	public static class StoreEvents
	{
		public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
	}

	public static class SoomlaStore
	{
		internal static Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();

		/// <summary>Registers the currencies and packs.</summary>
		public static void Initialize(IStoreAssets assets)
		{
			// Only currencies and currency packs are registered here, not the goods the assets
			// return, so a balance call on a good's id throws in this stub; Soomla's store
			// registers goods too.
			foreach (VirtualItem item in assets.GetCurrencies()) items[item.ItemId] = item;
			foreach (VirtualItem item in assets.GetCurrencyPacks()) items[item.ItemId] = item;
			Debug.Log("[store] initialized with " + items.Count + " items");
		}
	}

	/// <summary>Balances per item id, kept in PlayerPrefs.</summary>
	public static class StoreInventory
	{
		static VirtualItem Item(string itemId)
		{
			// In this stub an unknown id throws InvalidOperationException; Soomla throws its own
			// VirtualItemNotFoundException.
			if (!SoomlaStore.items.TryGetValue(itemId, out VirtualItem item))
				throw new InvalidOperationException("store: unknown item " + itemId + " (is the store initialized?)");
			return item;
		}

		public static int GetItemBalance(string itemId)
		{
			Item(itemId);
			return PlayerPrefs.GetInt("store.balance." + itemId);
		}

		public static void GiveItem(string itemId, int amount) => Change(itemId, amount);
		public static void TakeItem(string itemId, int amount) => Change(itemId, -amount);

		static void Change(string itemId, int amount)
		{
			VirtualItem item = Item(itemId);
			int balance = GetItemBalance(itemId) + amount;
			PlayerPrefs.SetInt("store.balance." + itemId, balance);
			if (item is VirtualCurrency currency) StoreEvents.OnCurrencyBalanceChanged(currency, balance, amount);
		}

		/// <summary>A market pack goes to billing, which answers unpaid here: nothing is given.</summary>
		public static void BuyItem(string itemId)
		{
			if (Item(itemId) is PurchasableVirtualItem { PurchaseType: PurchaseWithMarket market })
				Debug.Log("[store] billing: " + market.ProductId + " for " + market.Price + " not paid; nothing given");
		}
	}
}

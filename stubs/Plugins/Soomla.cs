// Stand-in for the Soomla store SDK (namespace Soomla.Store): the catalogue types the game
// builds, SoomlaStore, StoreInfo, StoreInventory and StoreEvents. Balances are kept in
// PlayerPrefs. The market (billing) stand-in answers every real-money purchase as cancelled,
// unless a test sets SoomlaStore.BillingPays.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
    /// <summary>The catalogue handed to SoomlaStore.Initialize.</summary>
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
        public string Name;
        private readonly string id;

        /// <summary>The description is not kept: nothing reads it.</summary>
        protected VirtualItem(string name, string description, string itemId)
        {
            Name = name;
            id = itemId;
        }

        public string ID
        {
            get { return id; }
        }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId)
            : base(name, description, itemId)
        {
        }
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;

        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId)
        {
            PurchaseType = purchaseType;
        }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }

    /// <summary>A good owned at most once: its balance is 0 or 1.</summary>
    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }

    /// <summary>A pack of currency: giving it gives its amount of the currency; it has no balance
    /// of its own.</summary>
    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount;
        public string CurrencyItemId;

        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount,
            string currencyItemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
            CurrencyAmount = currencyAmount;
            CurrencyItemId = currencyItemId;
        }
    }

    public class VirtualCategory
    {
    }

    /// <summary>How an item is paid for.</summary>
    public abstract class PurchaseType
    {
        internal abstract void Buy(PurchasableVirtualItem item);
    }

    /// <summary>Paid with real money through the platform's billing.</summary>
    public class PurchaseWithMarket : PurchaseType
    {
        public string ProductId;
        public double Price;

        public PurchaseWithMarket(string productId, double price)
        {
            ProductId = productId;
            Price = price;
        }

        internal override void Buy(PurchasableVirtualItem item)
        {
            StoreEvents.OnItemPurchaseStarted(item);
            if (!SoomlaStore.BillingPays)
            {
                UnityEngine.Debug.Log("Billing: purchase of " + ProductId + " (" + Price + ") cancelled, not paid");
                StoreEvents.OnMarketPurchaseCancelled(item);
                return;
            }
            UnityEngine.Debug.Log("Billing: purchase of " + ProductId + " (" + Price + ") paid");
            StoreInventory.GiveItem(item.ID, 1);
            StoreEvents.OnItemPurchased(item, "");
        }
    }

    /// <summary>Paid with an amount of another item of the store (the currency).</summary>
    public class PurchaseWithVirtualItem : PurchaseType
    {
        public string TargetItemId;
        public int Amount;

        public PurchaseWithVirtualItem(string targetItemId, int amount)
        {
            TargetItemId = targetItemId;
            Amount = amount;
        }

        internal override void Buy(PurchasableVirtualItem item)
        {
            if (StoreInventory.GetItemBalance(TargetItemId) < Amount)
            {
                UnityEngine.Debug.Log("Store: not enough " + TargetItemId + " to buy " + item.ID);
                return;
            }
            StoreEvents.OnItemPurchaseStarted(item);
            StoreInventory.TakeItem(TargetItemId, Amount);
            StoreInventory.GiveItem(item.ID, 1);
            StoreEvents.OnItemPurchased(item, "");
        }
    }

    public static class SoomlaStore
    {
        /// <summary>Test switch: when true the billing stand-in answers market purchases as paid.
        /// False by default; nothing in the game sets it.</summary>
        public static bool BillingPays = false;

        private static bool initialized;

        public static bool Initialized
        {
            get { return initialized; }
        }

        /// <summary>Reads the catalogue and fires OnSoomlaStoreInitialized; a second call is
        /// refused.</summary>
        public static bool Initialize(IStoreAssets storeAssets)
        {
            if (initialized)
            {
                UnityEngine.Debug.Log("Store: already initialized");
                return false;
            }
            StoreInfo.SetStoreAssets(storeAssets);
            initialized = true;
            StoreEvents.OnSoomlaStoreInitialized();
            return true;
        }

        /// <summary>The billing holds no earlier purchases, so nothing is restored.</summary>
        public static void RestoreTransactions()
        {
            StoreEvents.OnRestoreTransactionsStarted();
            StoreEvents.OnRestoreTransactionsFinished(true);
        }
    }

    public static class StoreInfo
    {
        private static readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();

        /// <summary>The catalogue item with this id, or null when there is none.</summary>
        public static VirtualItem GetItemByItemId(string itemId)
        {
            VirtualItem item;
            return items.TryGetValue(itemId, out item) ? item : null;
        }

        internal static void SetStoreAssets(IStoreAssets assets)
        {
            items.Clear();
            foreach (VirtualCurrency c in assets.GetCurrencies())
                items[c.ID] = c;
            foreach (VirtualGood g in assets.GetGoods())
                items[g.ID] = g;
            foreach (VirtualCurrencyPack p in assets.GetCurrencyPacks())
                items[p.ID] = p;
        }
    }

    /// <summary>Balances per item id, kept in PlayerPrefs.</summary>
    public static class StoreInventory
    {
        private const string KEY = "soomla_balance_";

        public static int GetItemBalance(string itemId)
        {
            return PlayerPrefs.GetInt(KEY + itemId, 0);
        }

        public static void GiveItem(string itemId, int amount)
        {
            VirtualCurrencyPack pack = StoreInfo.GetItemByItemId(itemId) as VirtualCurrencyPack;
            if (pack != null)
            {
                GiveItem(pack.CurrencyItemId, pack.CurrencyAmount * amount);
                return;
            }
            SetBalance(itemId, GetItemBalance(itemId) + amount);
        }

        public static void TakeItem(string itemId, int amount)
        {
            SetBalance(itemId, GetItemBalance(itemId) - amount);
        }

        /// <summary>Buys a catalogue item by its price: a currency price is paid from the balance,
        /// a market price goes to the billing.</summary>
        public static void BuyItem(string itemId)
        {
            PurchasableVirtualItem item = StoreInfo.GetItemByItemId(itemId) as PurchasableVirtualItem;
            if (item == null)
            {
                UnityEngine.Debug.Log("Store: no purchasable item " + itemId);
                return;
            }
            item.PurchaseType.Buy(item);
        }

        private static void SetBalance(string itemId, int balance)
        {
            VirtualItem item = StoreInfo.GetItemByItemId(itemId);
            if (balance < 0)
                balance = 0;
            if (item is LifetimeVG && balance > 1)
                balance = 1;
            int old = GetItemBalance(itemId);
            PlayerPrefs.SetInt(KEY + itemId, balance);
            VirtualCurrency currency = item as VirtualCurrency;
            if (currency != null)
                StoreEvents.OnCurrencyBalanceChanged(currency, balance, balance - old);
        }
    }

    /// <summary>The store's events, as Soomla has them: delegate fields that start empty.</summary>
    public static class StoreEvents
    {
        public static Action OnSoomlaStoreInitialized = delegate { };
        public static Action<PurchasableVirtualItem> OnItemPurchaseStarted = delegate { };
        public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
        public static Action<int> OnUnexpectedStoreError = delegate { };
        /// <summary>(currency, new balance, amount added)</summary>
        public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
        public static Action OnRestoreTransactionsStarted = delegate { };
        public static Action<bool> OnRestoreTransactionsFinished = delegate { };
    }
}

// Replacement for the Soomla store plugin: a billing stand-in. Virtual currencies and goods are real
// balances kept in PlayerPrefs ("soomla_balance_<itemId>"); buying with a virtual currency pays from
// its balance. There is no market here: a real-money purchase starts and is then cancelled, unpaid.
// Only a test's own call (StoreTestBilling) completes or refunds a market purchase.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
    public static class StoreEvents
    {
        public static event Action OnSoomlaStoreInitialized;
        public static event Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
        public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
        public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
        public static event Action<PurchasableVirtualItem> OnMarketRefund;
        public static event Action OnBillingSupported;
        public static event Action OnBillingNotSupported;
        public static event Action<string> OnUnexpectedErrorInStore;
        public static event Action OnIabServiceStarted;
        public static event Action OnIabServiceStopped;

        internal static void SoomlaStoreInitialized() { if (OnSoomlaStoreInitialized != null) OnSoomlaStoreInitialized(); }
        internal static void MarketPurchaseStarted(PurchasableVirtualItem item) { if (OnMarketPurchaseStarted != null) OnMarketPurchaseStarted(item); }
        /// <summary>
        /// The payload handed to OnMarketPurchase is always the fixed string "payload" with an
        /// empty extra dictionary in this stub, while Soomla passes the payload given for that
        /// purchase.
        /// </summary>
        internal static void MarketPurchase(PurchasableVirtualItem item) { if (OnMarketPurchase != null) OnMarketPurchase(item, "payload", new Dictionary<string, string>()); }
        internal static void MarketPurchaseCancelled(PurchasableVirtualItem item) { if (OnMarketPurchaseCancelled != null) OnMarketPurchaseCancelled(item); }
        internal static void MarketRefund(PurchasableVirtualItem item) { if (OnMarketRefund != null) OnMarketRefund(item); }
        internal static void IabServiceStarted() { if (OnIabServiceStarted != null) OnIabServiceStarted(); }

        // Drops every handler (a test's reset).
        internal static void Clear()
        {
            OnSoomlaStoreInitialized = null; OnMarketPurchaseStarted = null; OnMarketPurchase = null;
            OnMarketPurchaseCancelled = null; OnMarketRefund = null; OnBillingSupported = null;
            OnBillingNotSupported = null; OnUnexpectedErrorInStore = null; OnIabServiceStarted = null; OnIabServiceStopped = null;
        }
    }

    public static class SoomlaStore
    {
        internal static IStoreAssets Assets;

        public static void Initialize(IStoreAssets assets)
        {
            Assets = assets;
            EngineHost.Print("store: initialized (version " + assets.GetVersion() + ")");
            StoreEvents.SoomlaStoreInitialized();
        }

        public static void StartIabServiceInBg()
        {
            EngineHost.Print("store: billing service started (no market here)");
            StoreEvents.IabServiceStarted();
        }

        internal static PurchasableVirtualItem Find(string itemId)
        {
            if (Assets == null) return null;
            foreach (VirtualCurrencyPack pack in Assets.GetCurrencyPacks()) if (pack.ItemId == itemId) return pack;
            foreach (VirtualGood good in Assets.GetGoods()) if (good.ItemId == itemId) return good;
            return null;
        }

        // What buying the item gives: the pack's currency amount, or the good itself.
        internal static void Credit(PurchasableVirtualItem item)
        {
            VirtualCurrencyPack pack = item as VirtualCurrencyPack;
            if (pack != null) StoreInventory.GiveItem(pack.CurrencyItemId, pack.CurrencyAmount);
            else StoreInventory.GiveItem(item.ItemId, 1);
        }
    }

    public static class StoreInventory
    {
        public static int GetItemBalance(string itemId)
        {
            // An item id that no store asset declares still gives its stored balance here (0 when
            // none was ever set), unlike Soomla, which throws VirtualItemNotFoundException.
            return PlayerPrefs.GetInt("soomla_balance_" + itemId, 0);
        }

        public static void GiveItem(string itemId, int amount)
        {
            int balance = GetItemBalance(itemId) + amount;
            if (SoomlaStore.Find(itemId) is LifetimeVG) balance = Math.Min(balance, 1);
            SetBalance(itemId, balance);
            EngineHost.Print("store: give " + amount + " " + itemId + ", balance " + GetItemBalance(itemId));
        }

        public static void TakeItem(string itemId, int amount)
        {
            SetBalance(itemId, Math.Max(0, GetItemBalance(itemId) - amount));
            EngineHost.Print("store: take " + amount + " " + itemId + ", balance " + GetItemBalance(itemId));
        }

        public static void BuyItem(string itemId)
        {
            PurchasableVirtualItem item = SoomlaStore.Find(itemId);
            if (item == null)
            {
                // An unknown item id only prints a line and returns in this stub, unlike Soomla,
                // which throws VirtualItemNotFoundException.
                EngineHost.Print("store: buy " + itemId + ": no such item");
                return;
            }
            PurchaseWithVirtualItem withItem = item.PurchaseType as PurchaseWithVirtualItem;
            if (withItem != null)
            {
                if (GetItemBalance(withItem.TargetItemId) < withItem.Amount)
                {
                    // Too small a currency balance only prints a line and returns in this stub,
                    // unlike Soomla, which throws InsufficientFundsException.
                    EngineHost.Print("store: buy " + itemId + ": not enough " + withItem.TargetItemId);
                    return;
                }
                // A virtual-currency purchase fires no store event in this stub, unlike Soomla,
                // which reports item purchases through its events.
                EngineHost.Print("store: buy " + itemId + " for " + withItem.Amount + " " + withItem.TargetItemId);
                TakeItem(withItem.TargetItemId, withItem.Amount);
                SoomlaStore.Credit(item);
                return;
            }
            PurchaseWithMarket market = (PurchaseWithMarket)item.PurchaseType;
            EngineHost.Print("store: buy " + itemId + " (" + market.ProductId + ", " + market.Price.ToString(System.Globalization.CultureInfo.InvariantCulture) + "): no market here, cancelled");
            StoreEvents.MarketPurchaseStarted(item);
            StoreEvents.MarketPurchaseCancelled(item);
        }

        private static void SetBalance(string itemId, int balance)
        {
            PlayerPrefs.SetInt("soomla_balance_" + itemId, balance);
            PlayerPrefs.Save();
        }
    }

    // For tests only: the market's answers that no player action can give here.
    public static class StoreTestBilling
    {
        // The market paid for itemId: credits the pack's currency (or the good) and fires OnMarketPurchase.
        public static void CompletePurchase(string itemId)
        {
            PurchasableVirtualItem item = Known(itemId);
            EngineHost.Print("store: test billing pays " + itemId);
            SoomlaStore.Credit(item);
            StoreEvents.MarketPurchase(item);
        }

        // The market refunded itemId: fires OnMarketRefund. Taking the goods back is the handler's part
        // (ZCStoreEventHandler.onMarketRefund takes the item and the currency itself).
        public static void Refund(string itemId)
        {
            EngineHost.Print("store: test billing refunds " + itemId);
            StoreEvents.MarketRefund(Known(itemId));
        }

        private static PurchasableVirtualItem Known(string itemId)
        {
            PurchasableVirtualItem item = SoomlaStore.Find(itemId);
            if (item == null) throw new ArgumentException("no store item " + itemId + " (is the store initialized?)");
            return item;
        }

        // Forgets the store assets and every event handler (balances stay in PlayerPrefs).
        public static void Reset()
        {
            SoomlaStore.Assets = null;
            StoreEvents.Clear();
        }
    }
}

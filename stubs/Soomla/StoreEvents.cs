// Stands in for the Soomla store's events (Soomla.Store.StoreEvents): every event that
// StoreEventHandler in Soom.cs subscribes to, with the parameters its handlers take.
using System;
using System.Collections.Generic;

#pragma warning disable CS0067 // subscribed to by the game, never raised by this stand-in's store

namespace Soomla.Store
{
    public static class StoreEvents
    {
        public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
        public static event Action<PurchasableVirtualItem> OnMarketRefund;
        public static event Action<PurchasableVirtualItem, string> OnItemPurchased;
        public static event Action<EquippableVG> OnGoodEquipped;
        public static event Action<EquippableVG> OnGoodUnEquipped;
        public static event Action<VirtualGood, UpgradeVG> OnGoodUpgrade;
        public static event Action OnBillingSupported;
        public static event Action OnBillingNotSupported;
        public static event Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
        public static event Action<PurchasableVirtualItem> OnItemPurchaseStarted;
        public static event Action<string> OnUnexpectedErrorInStore;
        /// <summary>
        /// A paid purchase credits the balance in StoreInventory without raising this event, and so
        /// does TakeItem, while the Soomla store raises it whenever a currency balance changes.
        /// </summary>
        public static event Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
        public static event Action<VirtualGood, int, int> OnGoodBalanceChanged;
        public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
        public static event Action OnRestoreTransactionsStarted;
        public static event Action<bool> OnRestoreTransactionsFinished;
        public static event Action OnSoomlaStoreInitialized;
        public static event Action OnIabServiceStarted;
        public static event Action OnIabServiceStopped;

        internal static void MarketPurchaseStarted(PurchasableVirtualItem item)
        {
            if (OnMarketPurchaseStarted != null)
                OnMarketPurchaseStarted(item);
        }

        internal static void MarketPurchaseCancelled(PurchasableVirtualItem item)
        {
            if (OnMarketPurchaseCancelled != null)
                OnMarketPurchaseCancelled(item);
        }

        internal static void MarketPurchase(PurchasableVirtualItem item, string payload, Dictionary<string, string> extra)
        {
            if (OnMarketPurchase != null)
                OnMarketPurchase(item, payload, extra);
        }

        internal static void SoomlaStoreInitialized()
        {
            if (OnSoomlaStoreInitialized != null)
                OnSoomlaStoreInitialized();
        }
    }
}

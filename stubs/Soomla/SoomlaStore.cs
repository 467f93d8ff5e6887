// Stands in for the Soomla store over the market's billing (SoomlaStore, StoreInfo, StoreInventory),
// as Soom.cs calls it. No market is reached: a purchase answers unpaid (cancelled) unless a test
// sets SoomlaStore.Paid, and then it is credited with a new purchase token, as the market would.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
    public static class SoomlaStore
    {
        /// <summary>What the market answers a purchase: false (the default) is unpaid. Set only by tests.</summary>
        public static bool Paid;

        public static void Initialize(IStoreAssets storeAssets)
        {
            StoreInfo.CurrencyPacks = new List<VirtualCurrencyPack>(storeAssets.GetCurrencyPacks());
            StoreEvents.SoomlaStoreInitialized();
        }
    }

    public static class StoreInfo
    {
        public static List<VirtualCurrencyPack> CurrencyPacks;
    }

    public static class StoreInventory
    {
        private static Dictionary<string, int> balances = new Dictionary<string, int>();

        public static void BuyItem(string itemId)
        {
            VirtualCurrencyPack pack = StoreInfo.CurrencyPacks.Find(x => x.ItemId == itemId);
            StoreEvents.MarketPurchaseStarted(pack);
            if (!SoomlaStore.Paid)
            {
                StoreEvents.MarketPurchaseCancelled(pack);
                return;
            }
            GiveItem(pack.CurrencyItemId, pack.CurrencyAmount);
            Dictionary<string, string> extra = new Dictionary<string, string>();
            extra["purchaseToken"] = Guid.NewGuid().ToString();
            StoreEvents.MarketPurchase(pack, string.Empty, extra);
        }

        public static void TakeItem(string itemId, int amount)
        {
            GiveItem(itemId, -amount);
        }

        private static void GiveItem(string itemId, int amount)
        {
            int balance;
            balances.TryGetValue(itemId, out balance);
            balances[itemId] = balance + amount;
        }
    }
}

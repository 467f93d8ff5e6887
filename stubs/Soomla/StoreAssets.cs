// Stands in for the Soomla store's asset types (Soomla.Store), as StoreImplementation.cs and
// Soom.cs name them: the store description the game hands to SoomlaStore.Initialize and its items.
namespace Soomla.Store
{
    public interface IStoreAssets
    {
        VirtualCurrencyPack[] GetCurrencyPacks();
    }

    public class PurchasableVirtualItem
    {
        public string ItemId;
    }

    public class VirtualCurrency
    {
        public VirtualCurrency(string name, string description, string itemId)
        {
        }
    }

    public class PurchaseWithMarket
    {
        public PurchaseWithMarket(string productId, double price)
        {
        }
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount;
        public string CurrencyItemId;

        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseWithMarket purchaseType)
        {
            ItemId = itemId;
            CurrencyAmount = currencyAmount;
            CurrencyItemId = currencyItemId;
        }
    }

    public class VirtualGood
    {
    }

    public class EquippableVG
    {
    }

    public class UpgradeVG
    {
    }

    public class VirtualCategory
    {
    }
}

using UnityEngine;
using Soomla.Store;
public class StoreImplementation : IStoreAssets
{

    /// <summary>
    /// The Gem CURRENCY unique identifier.

    /// </summary>
    public const string Gem_CURRENCY_ITEM_ID = "currency_gem";

    public static VirtualCurrencyPack PACK001Gem = new VirtualCurrencyPack(
        "100 Gems", // name
        "A pack of 100 Gem", // description
        "JRPack01", // item id
        80, // number of currencies in the pack
        "currency_gem", // the currency associated with this pack
        new PurchaseWithMarket(PACK001_PRODUCT_ID, 2000d)); // purchase type with the product specific identifier


    public const string PACK001_PRODUCT_ID = "JRPack01";
    public static VirtualCurrencyPack PACK002Gem = new VirtualCurrencyPack(
        "275 Gems", // name
        "A pack of 275 Gem", // description
        "JRPack02", // item id
        200, // number of currencies in the pack
        "currency_gem", // the currency associated with this pack
        new PurchaseWithMarket(PACK002_PRODUCT_ID, 5000d)); // purchase type with the product specific identifier


    public const string PACK002_PRODUCT_ID = "JRPack02";
    public static VirtualCurrencyPack PACK003Gem = new VirtualCurrencyPack(
        "600 Gems", // name
        "A pack of 600 Gem", // description
        "JRPack03", // item id
        650, // number of currencies in the pack
        "currency_gem", // the currency associated with this pack
        new PurchaseWithMarket(PACK003_PRODUCT_ID, 1000d)); // purchase type with the product specific identifier


    public const string PACK003_PRODUCT_ID = "JRPack03";
    public static VirtualCurrencyPack PACK004Gem = new VirtualCurrencyPack(
        "1300 Gems", // name
        "A pack of 1300 Gem", // description
        "JRPack04", // item id
        1600, // number of currencies in the pack
        "currency_gem", // the currency associated with this pack
        new PurchaseWithMarket(PACK004_PRODUCT_ID, 1000d)); // purchase type with the product specific identifier


    public const string PACK004_PRODUCT_ID = "JRPack04";
    public static VirtualCurrencyPack PACK005Gem = new VirtualCurrencyPack(
        "3150 Gems", // name
        "A pack of 3150 Gem", // description
        "JRPack05", // item id
        0, // number of currencies in the pack
        "currency_gem", // the currency associated with this pack
        new PurchaseWithMarket(PACK005_PRODUCT_ID, 1000d)); // purchase type with the product specific identifier


    public const string PACK005_PRODUCT_ID = "JRPack05";
    public static VirtualCurrencyPack PACK006Gem = new VirtualCurrencyPack(
        "5000 Gems", // name
        "A pack of 5000 Gem", // description
        "JRPack06", // item id
        0, // number of currencies in the pack
        "currency_gem", // the currency associated with this pack
        new PurchaseWithMarket(PACK006_PRODUCT_ID, 1000d)); // purchase type with the product specific identifier


    public const string PACK006_PRODUCT_ID = "JRPack06";

    public static VirtualCurrencyPack PACK007Gem = new VirtualCurrencyPack(
        "5000 Gems", // name
        "A pack of 5000 Gem", // description
        "JRPack07", // item id
        0, // number of currencies in the pack
        "currency_gem", // the currency associated with this pack
        new PurchaseWithMarket(PACK007_PRODUCT_ID, 1000d)); // purchase type with the product specific identifier


    public const string PACK007_PRODUCT_ID = "JRPack07";
    public static VirtualCurrencyPack PACK008Gem = new VirtualCurrencyPack(
        "5000 Gems", // name
        "A pack of 5000 Gem", // description
        "JRPack08", // item id
        0, // number of currencies in the pack
        "currency_gem", // the currency associated with this pack
        new PurchaseWithMarket(PACK008_PRODUCT_ID, 1000d)); // purchase type with the product specific identifier
    public const string PACK008_PRODUCT_ID = "JRPack08";

    /// <summary>
    /// The definition of the Gem currency.
    /// </summary>
    public static VirtualCurrency Gem_CURRENCY = new VirtualCurrency(
        "Gem",                                  // name
        "",                                  // description
        "currency_gem"                               // item id
        );
    #region IStoreAssets implementation
    /// <summary>
    /// see parent.
    /// </summary>
    public int GetVersion()
    {
        return 0;
    }

    /// <summary>
    /// see parent.
    /// </summary>
    public VirtualCurrency[] GetCurrencies()
    {
        return new VirtualCurrency[] { Gem_CURRENCY };
    }

    public VirtualGood[] GetGoods()
    {
        return new VirtualGood[] { };
    }

    /// <summary>
    /// see parent.
    /// </summary>
    public VirtualCurrencyPack[] GetCurrencyPacks()
    {
        return new VirtualCurrencyPack[] {PACK001Gem,
			PACK002Gem,
			PACK003Gem, PACK004Gem , PACK005Gem ,PACK006Gem ,PACK007Gem , PACK008Gem

		};
    }

    /// <summary>
    /// see parent.
    /// </summary>
    public VirtualCategory[] GetCategories()
    {
        return new VirtualCategory[] { };
    }
    #endregion
}

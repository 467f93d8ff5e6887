/*
 * Starts the Soomla store once per run, sells gem packs by number, and turns completed market
 * purchases into gems in the game's own data. InitializeSoomla persists across scenes as a single
 * instance; its Start builds a StoreEventHandler, whose constructor subscribes to the store
 * events, before initializing the store with StoreImplementation. BuyGem asks the store to buy a
 * pack, and when the market reports the purchase, onMarketPurchase checks a saved history for its
 * token, moves the pack's amount into PublicDataControl, records it and shows a message.
 */
using System.Collections.Generic;
using UnityEngine;
using Soomla.Store;
using Soomla;

public class InitializeSoomla : MonoBehaviour
{
    public static InitializeSoomla Instance;
    /// <summary>
    /// Static flag set after the first Start, guarding against initializing the store twice.
    /// </summary>
    public static bool create;
    void Awake()
    {
        // A second copy, such as one in a reloaded scene, destroys its own object so only the
        // first instance survives.
        if (Instance != null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
            Instance = this;
        }
    }

    public static StoreEventHandler EH = null;
    void Start()
    {
        if (create)
            return;
        // The handler is created first so its event subscriptions exist before the store starts
        // raising events.
        EH = new StoreEventHandler();
        // Any initialization exception is swallowed and create is still set, so a failed start is
        // not retried.
        try
        {
            SoomlaStore.Initialize(new StoreImplementation());
        }
        catch (System.Exception)
        {
        }
        create = true;
    }

    public void BuyGem(int type)
    {
        // Type 1 to 8 selects PACK001Gem to PACK008Gem; any other value buys nothing. Purchase
        // exceptions are swallowed, so this method gives no feedback on failure.
        switch (type)
        {
            case 1:
                try
                {
                    StoreInventory.BuyItem(StoreImplementation.PACK001Gem.ItemId);
                }
                catch (System.Exception)
                {
                }
                break;

            case 2:
                try
                {
                    StoreInventory.BuyItem(StoreImplementation.PACK002Gem.ItemId);
                }
                catch (System.Exception)
                {
                }
                break;

            case 3:
                try
                {
                    StoreInventory.BuyItem(StoreImplementation.PACK003Gem.ItemId);
                }
                catch (System.Exception)
                {
                }
                break;
            case 4:
                try
                {
                    StoreInventory.BuyItem(StoreImplementation.PACK004Gem.ItemId);
                }
                catch (System.Exception)
                {
                }
                break;
            case 5:
                try
                {
                    StoreInventory.BuyItem(StoreImplementation.PACK005Gem.ItemId);
                }
                catch (System.Exception)
                {
                }
                break;
            case 6:
                try
                {
                    StoreInventory.BuyItem(StoreImplementation.PACK006Gem.ItemId);
                }
                catch (System.Exception)
                {
                }
                break;
            case 7:
                try
                {
                    StoreInventory.BuyItem(StoreImplementation.PACK007Gem.ItemId);
                }
                catch (System.Exception)
                {
                }
                break;
            case 8:
                try
                {
                    StoreInventory.BuyItem(StoreImplementation.PACK008Gem.ItemId);
                }
                catch (System.Exception)
                {
                }
                break;

            default:
                break;
        }

    }


}
public class StoreEventHandler : MonoBehaviour
{
    static System.Action br;
    /// <summary>
    /// Subscribes every handler below to its matching StoreEvents event; only onMarketPurchase has
    /// a body.
    /// </summary>
    public StoreEventHandler()
    {
        StoreEvents.OnMarketPurchase += onMarketPurchase;
        StoreEvents.OnMarketRefund += onMarketRefund;
        StoreEvents.OnItemPurchased += onItemPurchased;
        StoreEvents.OnGoodEquipped += onGoodEquipped;
        StoreEvents.OnGoodUnEquipped += onGoodUnequipped;
        StoreEvents.OnGoodUpgrade += onGoodUpgrade;
        StoreEvents.OnBillingSupported += onBillingSupported;
        StoreEvents.OnBillingNotSupported += onBillingNotSupported;
        StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
        StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;
        StoreEvents.OnUnexpectedErrorInStore += onUnexpectedErrorInStore;
        StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
        StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
        StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
        StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
        StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
        StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
        StoreEvents.OnIabServiceStarted += onIabServiceStarted;
        StoreEvents.OnIabServiceStopped += onIabServiceStopped;

    }
    /// <summary>
    /// Credits a completed market purchase at most once per purchase token. A missing purchaseToken
    /// key or an unknown item id throws before anything is credited, and the catch hides it.
    /// </summary>
    private void onMarketPurchase(PurchasableVirtualItem arg1, string arg2, Dictionary<string, string> arg3)
    {



        try
        {

            HistoryBuy H = new HistoryBuy();
            H.Relaod();
            // Contains checks the whole history string, so the token is matched as a substring.
            if (H.History.Contains(arg3["purchaseToken"]))
            {
                return;
            }

            VirtualCurrencyPack _VCP = StoreInfo.CurrencyPacks.Find(x => x.ItemId == arg1.ItemId);
            // The pack amount is taken out of the store's currency_gem balance and added to
            // PublicDataControl's gems, which are then saved.
            StoreInventory.TakeItem("currency_gem", _VCP.CurrencyAmount);
            PublicDataControl.PDC.AddGem(_VCP.CurrencyAmount);
            PublicDataControl.PDC.Save();

            // Once the history has been sent, it is cleared, so it holds only purchases recorded
            // since the last send.
            if (H.SendToServer)
                H.History = string.Empty;

            H.SendToServer = false;
            // Each record is itemId|amount|token followed by ||; for example JRPack02 with 200
            // gems and token t appends JRPack02|200|t||.
            H.History += string.Format("{0}|{1}|{2}||", arg1.ItemId, _VCP.CurrencyAmount, arg3["purchaseToken"]);
            H.Save();


            // Sends the purchase to the server, refreshes the displayed currency, then shows a
            // confirmation with the amount whose button goes back a window.
            SaveInServer.Instance.SaveBuyGem();

            ShowCG.Instance.Refresh();

            MSGBox.Instance.Show(string.Format("مقدار {0} جم به موجودی شما اضافه شد. از خرید و حمایت شما سپاسگزاریم", _VCP.CurrencyAmount));
            MSGBox.Instance.ShowButton("تایید");
            MSGBox.Instance.SetAction(() =>
            {
                SceneAndWindowController.Instance.Back();
            });


        }
        catch (System.Exception)
        {



        }


    }
    public void onMarketRefund(PurchasableVirtualItem pvi)
    {
    }
    public void onItemPurchased(PurchasableVirtualItem pvi, string payload)
    {

    }
    public void onGoodEquipped(EquippableVG good)
    {
    }
    public void onGoodUnequipped(EquippableVG good)
    {
    }
    public void onGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade)
    {

    }
    public void onBillingSupported()
    {

    }
    public void onBillingNotSupported()
    {

    }
    public void onMarketPurchaseStarted(PurchasableVirtualItem pvi)
    {

    }
    public void onItemPurchaseStarted(PurchasableVirtualItem pvi)
    {

    }
    public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi)
    {

    }
    public void onUnexpectedErrorInStore(string message)
    {

    }
    public void onCurrencyBalanceChanged(Soomla.Store.VirtualCurrency virtualCurrency, int balance, int amountAdded)
    {

    }
    public void onGoodBalanceChanged(Soomla.Store.VirtualGood good, int balance, int amountAdded)
    {

    }
    public void onRestoreTransactionsStarted()
    {
    }
    public void onRestoreTransactionsFinished(bool success)
    {
    }
    public void onSoomlaStoreInitialized()
    {
    }
    public void onIabServiceStarted()
    {

    }
    public void onIabServiceStopped()
    {

    }


}

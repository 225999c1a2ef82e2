/*
 * Connects the coin shop to Soomla store purchases on Google Play. buyIAP maps a button index to a
 * market item id and starts the purchase, and results come back only through the StoreEvents
 * handlers that init attaches and exit clears. When a market purchase completes, onMarketPurchase
 * credits coins or sets the ads-removed flag in SaveData, refreshes the coin text and saves. It
 * then reports the purchase to Tapjoy and to the game's tracker. Cancel and billing-unsupported
 * events play a sound and open a dialog, and most other handlers are empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

using Soomla.Store;
using Soomla.Store.PlayStore;
using Soomla;

using TapjoyUnity;

public class IAPShop : MonoBehaviour
{
    /// <summary>
    /// Shown only while ads are not removed; it is hidden right after the remove-ads purchase
    /// completes.
    /// </summary>
    public Transform adsRemoval_btn;
    public Transform Dialog;
    /// <summary>
    /// Rewritten with the formatted balance after each completed market purchase.
    /// </summary>
    public Text coin_txt;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Index 0, 1 and 2 buy coin packs 1 to 3, index 3 buys ad removal, and any other value only
    /// logs the click and plays the sound. Coins are not added here: BuyItem starts the market
    /// flow, and the outcome arrives later in onMarketPurchase or onMarketPurchaseCancelled.
    /// </summary>
    public void buyIAP(int index)
    {
        TapjoyUnity.Tapjoy.TrackEvent("ECONOMY", "click_buy_coin", "" + index, null, 1);
        Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_click");
        
        try
        {
            switch (index)
            {
                case 0:
                    StoreInventory.BuyItem(PlayStoreAssets.ID_COIN_PACK_1);
                    break;
                case 1:
                    StoreInventory.BuyItem(PlayStoreAssets.ID_COIN_PACK_2);
                    break;
                case 2:
                    StoreInventory.BuyItem(PlayStoreAssets.ID_COIN_PACK_3);
                    break;
                case 3:
                    // Ad removal is a one-time unlock, so no purchase is requested once the save
                    // already records it.
                    if (!SaveData.getInst().CurrentSave.isAdsRemoved)
                    {
                        StoreInventory.BuyItem(PlayStoreAssets.ID_REMOVEADS);
                    }
                    break;
            }
        }
        catch (System.Exception ex)
        {
            // Store exceptions are logged and swallowed, so the click handler never throws back
            // into the UI.
            Debug.LogError("SOOMLA/UNITY " + ex.Message);
        }
    }

    /// <summary>
    /// Must run before buyIAP so that completed purchases reach onMarketPurchase and actually
    /// credit the player.
    /// </summary>
    public void init()
    {
        SoomlaStore.StartIabServiceInBg();

        StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;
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
        StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
        StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
        StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
        StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
        StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
        StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
        StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;
    }

    /// <summary>
    /// Assigning null drops every subscriber on these events, not only the handlers that init
    /// attached.
    /// </summary>
    public void exit()
    {

        SoomlaStore.StopIabServiceInBg();
        StoreEvents.OnUnexpectedStoreError = null;
        StoreEvents.OnMarketPurchase = null;
        StoreEvents.OnMarketRefund = null;
        StoreEvents.OnItemPurchased = null;
        StoreEvents.OnGoodEquipped = null;
        StoreEvents.OnGoodUnEquipped = null;
        StoreEvents.OnGoodUpgrade = null;
        StoreEvents.OnBillingSupported = null;
        StoreEvents.OnBillingNotSupported = null;
        StoreEvents.OnMarketPurchaseStarted = null;
        StoreEvents.OnItemPurchaseStarted = null;
        StoreEvents.OnCurrencyBalanceChanged = null;
        StoreEvents.OnGoodBalanceChanged = null;
        StoreEvents.OnMarketPurchaseCancelled = null;
        StoreEvents.OnRestoreTransactionsStarted = null;
        StoreEvents.OnRestoreTransactionsFinished = null;
        StoreEvents.OnSoomlaStoreInitialized = null;
        StoreEvents.OnUnexpectedStoreError = null;

    }

    
    public void onUnexpectedStoreError(int errorCode) { }

    /// <summary>
    /// The item id picks the reward: for example, coinpack2 adds AMOUNT_COIN_PACK_2 (17000) coins,
    /// while removeads only sets the flag.
    /// </summary>
    public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {
        TapjoyUnity.Tapjoy.TrackEvent("ECONOMY", "google_on_market_purchased", 0);
        Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_purchase");
        if (pvi.ItemId == PlayStoreAssets.ID_COIN_PACK_1)
        {
            SaveData.getInst().addCoins(PlayStoreAssets.AMOUNT_COIN_PACK_1);
        }
        else if (pvi.ItemId == PlayStoreAssets.ID_COIN_PACK_2)
        {
            SaveData.getInst().addCoins(PlayStoreAssets.AMOUNT_COIN_PACK_2);
        }
        else if (pvi.ItemId == PlayStoreAssets.ID_COIN_PACK_3)
        {
            SaveData.getInst().addCoins(PlayStoreAssets.AMOUNT_COIN_PACK_3);
        }
        else if (pvi.ItemId == PlayStoreAssets.ID_REMOVEADS)
        {
            SaveData.getInst().CurrentSave.isAdsRemoved = true;
            // The flag was just set to true, so this always hides the button.
            adsRemoval_btn.gameObject.SetActive(!SaveData.getInst().CurrentSave.isAdsRemoved);
        }

        

        // The UI refresh and the save run for every item id, after the reward has been applied.
        coin_txt.text = TEXT.CoinFormat(SaveData.getInst().getCoins());
        SaveData.getInst().SaveGame(SaveData.getInst().CurrentSave);
        // The cast holds for the items defined in PlayStoreAssets, because each one is built with
        // a PurchaseWithMarket.
        PurchaseWithMarket purchaseType = (PurchaseWithMarket)pvi.PurchaseType;
        // Assembles a Google Play style product-details JSON from the market item's id, price,
        // micros, currency, title and description, for Tapjoy's purchase tracking.
        string json = "{\"productId\":\"" + purchaseType.MarketItem.ProductId +
            "\",\"type\":\"inapp\"" +
                ",\"price\":\"" + purchaseType.MarketItem.MarketPriceAndCurrency +
                "\",\"price_amount_micros\":\"" + purchaseType.MarketItem.MarketPriceMicros +
                "\",\"price_currency_code\":\"" + purchaseType.MarketItem.MarketCurrencyCode +
                "\",\"title\":\"" + purchaseType.MarketItem.MarketTitle +
                "\",\"description\":\"" + purchaseType.MarketItem.MarketDescription + "\"}";

        // The Dictionary indexer throws if a key is absent, which would end the method after the
        // coins had already been credited and saved.
        string originalJson = extra["originalJson"];
        string signature = extra["signature"];
        Tapjoy.TrackPurchaseInGooglePlayStore(json, originalJson, signature, null);

        string orderId = extra["orderId"];
        // The game's own purchase tracking, including the order id, runs only while the platform
        // social user is signed in.
        if (Social.localUser.authenticated)
        {
            Game_state.getInst().track.trackBuy(Game_state.getInst().userID, Game_state.getInst().userName, Game_state.getInst().email, pvi.ItemId, purchaseType.MarketItem.MarketCurrencyCode, purchaseType.MarketItem.MarketPriceAndCurrency, orderId);
        }
    }
    public void onMarketRefund(PurchasableVirtualItem pvi) { }
    public void onItemPurchased(PurchasableVirtualItem pvi, string payload) { }
    public void onGoodEquipped(EquippableVG good) { }
    public void onGoodUnequipped(EquippableVG good) { }
    public void onGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade) { }
    public void onBillingSupported() { }
    /// <summary>
    /// Tells the player to sign in to Google, since in-app billing cannot proceed.
    /// </summary>
    public void onBillingNotSupported()
    {
       
        Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_cancel");
        Dialog.GetComponent<Dialog>().initDialog(TEXT.LOGIN_GOOGLE);
    }
    public void onMarketPurchaseStarted(PurchasableVirtualItem pvi)
    {
        Tapjoy.TrackEvent("ECONOMY", "google_on_market_started", 1);
    }
    public void onItemPurchaseStarted(PurchasableVirtualItem pvi) { }
    public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi)
    {
        Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_cancel");
        Dialog.GetComponent<Dialog>().initDialog(TEXT.PURCHASE_CANCEL);

        Tapjoy.TrackEvent("ECONOMY", "google_on_market_cancelled", 1);
    }
    public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded) { }
    public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded) { }
    public void onRestoreTransactionsStarted() { }
    public void onRestoreTransactionsFinished(bool success) { }
    public void onSoomlaStoreInitialized() { }
}

/*
 * Connects the UM billing client to the game's costume unlocks, coin and gem balances, and
 * purchase analytics. Start subscribes to the client's connection and purchase-finished events and
 * then connects. On a successful connection, each configured product the client reports as owned
 * is applied again to TG_CostumeManager. On each finished purchase, a non-consumable unlocks its
 * mapped costume, while a consumable adds the coins or gems from its bank entry. PurchaseProduct
 * either starts a purchase or re-applies an owned unlock locally, and attempts and outcomes are
 * reported to TG_GoogleAnalyticManager and TG_Appflyer using product info that GetProductInfo
 * returns only while connected.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TG_InAppManager : MonoBehaviour
{
    /// <summary>
    /// Singleton reference that the most recently awakened manager overwrites.
    /// </summary>
    public static TG_InAppManager instance;

    void Awake()
    {
        // Only the earlier component is destroyed, not its GameObject, so the newest manager takes
        // over the static reference.
        if (instance != null)
        {
            Destroy(instance);
        }
        instance = this;
    }

    void Start()
    {
        // Both handlers are attached before Connect so that the connection result raised by
        // Connect reaches OnBillingConnectFinishedAction.
        UM_InAppPurchaseManager.Client.OnServiceConnected += OnBillingConnectFinishedAction;
        UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
        Connect();
    }

    public void Connect()
    {
        // Repeated calls do not start a second connection while the client already reports one.
        if (!UM_InAppPurchaseManager.Client.IsConnected)
        {
            UM_InAppPurchaseManager.Client.Connect();
        }
    }

    /// <summary>
    /// Runs on every connection result, so every successful connect repeats the restore of owned
    /// products and refreshes prices.
    /// </summary>
    void OnBillingConnectFinishedAction(UM_BillingConnectionResult result)
    {
        if (result.isSuccess)
        {
            // The first configured product's currency code becomes the game currency, and the
            // whole restore is skipped when that entry is null; indexing [0] requires at least one
            // configured product.
            if (UltimateMobileSettings.Instance.InAppProducts[0] != null)
            {
                TG_GameManager.instance.currency = UltimateMobileSettings.Instance.InAppProducts[0].CurrencyCode;

                if (TG_HeroSelectionScreen.instance != null)
                {
                    // Prices are written into the costume list before the restore loop, so they
                    // show even for costumes that stay locked.
                    TG_HeroSelectionScreen.instance.contentScroll.PutPriceInAllCostume();
                }

                // The count is cached in l, and every configured product, consumable or not, is
                // checked for ownership.
                for (int i = 0, l = UltimateMobileSettings.Instance.InAppProducts.Count; i < l; i++)
                {
                    var productID = UltimateMobileSettings.Instance.InAppProducts[i].id;

                    if (UM_InAppPurchaseManager.Client.IsProductPurchased(productID))
                    {
                        var theCostume = TG_CostumeManager.instance.FindCostumeWithInAppID(productID);

                        if (theCostume != null)
                        {
                            // "unlockAll" unlocks every costume, but only when a costume is mapped
                            // to that id; an unmapped id falls through to the log branch.
                            if (productID == "unlockAll")
                            {
                                TG_CostumeManager.instance.UnlockAllCostumes();
                            }
                            else
                            {
                                // An unlock is three changes kept together: isLocked is cleared,
                                // the costume leaves lockedCostume, and it joins unlockedCostumes
                                // once. The Contains checks let the same product be applied on
                                // every connect without duplicates.
                                theCostume.isLocked = false;
                                if (TG_CostumeManager.instance.lockedCostume.Contains(theCostume))
                                {
                                    TG_CostumeManager.instance.lockedCostume.Remove(theCostume);
                                }
                                
                                if (!TG_CostumeManager.instance.unlockedCostumes.Contains(theCostume))
                                {
                                    TG_CostumeManager.instance.unlockedCostumes.Add(theCostume);
                                }
                            }
                        }
                        else
                        {
                            Debug.Log("other iap id : " + productID);
                        }
                    }

                }

                // A single refresh after the loop redraws all restored costumes together.
                if (TG_HeroSelectionScreen.instance != null)
                {
                    TG_HeroSelectionScreen.instance.contentScroll.RefreshCostume();
                }
            }
        }
        else
        {
            Debug.LogWarning("In App Failed to connect");
        }
    }

    void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
    {
        if (result.isSuccess)
        {
            // Non-consumables are matched to costumes by in-app id; consumables are looked up in
            // the bank data instead.
            if (!result.product.IsConsumable)
            {
                var acquiredCostume = TG_CostumeManager.instance.FindCostumeWithInAppID(result.product.id);

                if (acquiredCostume != null)
                {
                    acquiredCostume.isLocked = false;
                    if (TG_CostumeManager.instance.lockedCostume.Contains(acquiredCostume))
                    {
                        TG_CostumeManager.instance.lockedCostume.Remove(acquiredCostume);
                    }

                    if (!TG_CostumeManager.instance.unlockedCostumes.Contains(acquiredCostume))
                    {
                        TG_CostumeManager.instance.unlockedCostumes.Add(acquiredCostume);
                    }

                    // For "unlockAll", the costume mapped to that id is unlocked first, and then
                    // UnlockAllCostumes runs.
                    if (result.product.id == "unlockAll")
                    {
                        Debug.Log("unlock all heroes");
                        TG_CostumeManager.instance.UnlockAllCostumes();
                    }
                }

                if (TG_HeroSelectionScreen.instance != null)
                {
                    TG_HeroSelectionScreen.instance.contentScroll.RefreshCostume();
                }
            }
            else
            {
                // Coins raise both the lifetime total and the spendable wallet, while gems raise
                // only the gem count. For example, a bank entry worth 500 coins adds 500 to
                // coinTotal and 500 to coinWallet. Any other valueType adds nothing.
                var theData = TG_HqManager.instance.bankManager.GetDataByID(result.product.id);
                if(theData.valueType == PriceType.COIN)
                {
                    TG_Statistic.instance.coinTotal += theData.value;
                    TG_Statistic.instance.coinWallet += theData.value;
                }
                else if(theData.valueType == PriceType.GEM)
                {
                    TG_Statistic.instance.gem += theData.value;
                }
            }
            
            // Tracking happens only while connected, because GetProductInfo returns null
            // otherwise.
            var product = GetProductInfo(result.product.id);
            if (product != null)
            {
                // The id that is reported is the product's AndroidId, which immediately replaces
                // result.product.id.
                var currency_code = result.product.id;
                currency_code = product.AndroidId;

                TG_GoogleAnalyticManager.instance.TrackTransaction("Purchase Product Success", "" + currency_code, "" + product.CurrencyCode, product.ActualPriceValue);

                // Sends the same id, currency and price fields as the transaction above, as a
                // string dictionary for TG_Appflyer.
                Dictionary<string, string> color = new Dictionary<string, string>();
                color.Add("Category", "Purchase Product");
                color.Add("Product ID", "" + currency_code);
                color.Add("Currency Code", "" + product.CurrencyCode);
                color.Add("Price", "" + product.ActualPriceValue);
                TG_Appflyer.instance.TrackRichEvent("Purchase Product Success", color);
            }
        }
        else
        {
            // The failure path changes no game state; it only logs and reports the same fields
            // under the "Purchase Product Failed" names.
            Debug.LogWarning("Product " + result.product.id + " purchase Failed");
            var product = GetProductInfo(result.product.id);
            if (product != null)
            {
                var currency_code = result.product.id;
                currency_code = product.AndroidId;

                TG_GoogleAnalyticManager.instance.TrackTransaction("Purchase Product Failed", "" + currency_code, "" + product.CurrencyCode, product.ActualPriceValue);

                Dictionary<string, string> color = new Dictionary<string, string>();
                color.Add("Category", "Purchase Product Failed");
                color.Add("Product ID", "" + currency_code);
                color.Add("Currency Code", "" + product.CurrencyCode);
                color.Add("Price", "" + product.ActualPriceValue);
                TG_Appflyer.instance.TrackRichEvent("Purchase Product Failed", color);
            }
        }
    }

    /// <summary>
    /// Does nothing while the billing client is not connected.
    /// </summary>
    public void PurchaseProduct(string productID)
    {
        if (UM_InAppPurchaseManager.Client.IsConnected)
        {
            // An owned product is not bought again; its costume unlock is re-applied locally,
            // without the "unlockAll" case handled in the other two paths.
            if (UM_InAppPurchaseManager.Client.IsProductPurchased(productID))
            {
                var acquiredCostume = TG_CostumeManager.instance.FindCostumeWithInAppID(productID);

                if (acquiredCostume != null)
                {
                    acquiredCostume.isLocked = false;
                    if (TG_CostumeManager.instance.lockedCostume.Contains(acquiredCostume))
                    {
                        TG_CostumeManager.instance.lockedCostume.Remove(acquiredCostume);
                    }

                    if (!TG_CostumeManager.instance.unlockedCostumes.Contains(acquiredCostume))
                    {
                        TG_CostumeManager.instance.unlockedCostumes.Add(acquiredCostume);
                    }
                }
                TG_HeroSelectionScreen.instance.contentScroll.RefreshCostume();
            }
            else
            {
                // The result arrives later through OnPurchaseFlowFinishedAction, so the "Trying to
                // Purchase Product" event is tracked right after the request, before any outcome
                // is known.
                UM_InAppPurchaseManager.Client.Purchase(productID);

                var product = GetProductInfo(productID);
                if (product != null)
                {
                    var currency_code = productID;
                    currency_code = product.AndroidId;

                    TG_GoogleAnalyticManager.instance.TrackTransaction("Trying to Purchase Product", "" + currency_code, "" + product.CurrencyCode, product.ActualPriceValue);

                    Dictionary<string, string> color = new Dictionary<string, string>();
                    color.Add("Category", "Purchase Product");
                    color.Add("Product ID", "" + currency_code);
                    color.Add("Currency Code", "" + product.CurrencyCode);
                    color.Add("Price", "" + product.ActualPriceValue);
                    TG_Appflyer.instance.TrackRichEvent("Trying to Purchase Product", color);
                }
            }
        }
    }

    /// <summary>
    /// Hands the request to the billing client; this class adds no handling of its own.
    /// </summary>
    public void RestoreTransactions()
    {
        UM_InAppPurchaseManager.Client.RestorePurchases();
    }

    /// <summary>
    /// Looks the product up in UltimateMobileSettings only while connected; callers treat a null
    /// result as a signal to skip tracking.
    /// </summary>
    public UM_InAppProduct GetProductInfo(string productID)
    {
        if (UM_InAppPurchaseManager.Client.IsConnected)
        {
            UM_InAppProduct product = UltimateMobileSettings.Instance.GetProductById(productID);
            return product;
        }
        else
        {
            return null;
        }
    }
}

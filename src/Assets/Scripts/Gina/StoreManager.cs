/*
 * Connects the Reign in-app purchase plugin to the money shop screen. GetInstance finds the scene
 * object named StoreManager once and caches its component. Init passes every Gina shop item to the
 * plugin as a consumable for each store platform. Purchase allows one pending buy at a time.
 * buyAppCallback sends a GameAnalytics business event on success and hands the result to
 * PurchaseCompleted, which finds the matching money pack and credits it. SendAddCashRequestLater
 * stores a pack and asks ConnectionManager to call back when a connection exists, so the cash
 * request is sent at that point.
 */
using System;
using System.Collections.Generic;
using Reign;
using UnityEngine;
using com.gardedex.mma.shared.data;

[Serializable]
public class StoreManager : MonoBehaviour
{
    #region INFTERFACE

    public string CurrencyCode;

    [SerializeField]
    public bool isInTestMode;

    #endregion

    #region data

    /// <summary>
    /// Lock object for the lazy singleton lookup.
    /// </summary>
    private static readonly object padLock = new object();

    private static StoreManager instance = null;

    [SerializeField]
    private MoneyShopScreenController MyMoneyShopScreenController;

    private MoneyPackItemData MoneyPackToSend;

    public Dictionary<string, StoreProduct> Products = new Dictionary<string, StoreProduct>();

    private bool NeedToSendAddCash = false;

    private bool waiting;

    private ConnectionManager _connectionManager;
    #endregion

    #region Methods

    /// <summary>
    /// Double-checked lazy lookup; it throws if the scene has no object named StoreManager.
    /// </summary>
    public static StoreManager GetInstance()
    {
        if (instance == null)
        {
            lock (padLock)
            {
                if (instance == null)
                {
                    GameObject storeManagerObject = GameObject.Find("StoreManager");
                    instance = storeManagerObject.GetComponent<StoreManager>();

                }
            }
        }

        return instance;
    }

    public void Init()
    {
        ShopItemData[] shopItemDataList = Gina.GetInstance().tempShopItems;
        // Builds one purchase id per shop item in the same order, converting the price to decimal
        // and fixing the symbol to $.
        Reign.InAppPurchaseID[] iapIDs = new Reign.InAppPurchaseID[shopItemDataList.Length];
        int i = 0;
        foreach (ShopItemData shopItemData in shopItemDataList)
        {
            iapIDs[i] = new Reign.InAppPurchaseID(shopItemData.itemId, (Decimal)shopItemData.price, "$", Reign.InAppPurchaseTypes.Consumable);
            ++i;
        }

        InAppPurchaseDesc desc = new InAppPurchaseDesc();
        desc.Testing = false;
        desc.Editor_InAppIDs = iapIDs;
        desc.WP8_InAppPurchaseAPI = InAppPurchaseAPIs.WP8_MicrosoftStore;
        desc.WP8_MicrosoftStore_InAppIDs = iapIDs;
        desc.BB10_InAppPurchaseAPI = InAppPurchaseAPIs.BB10_BlackBerryWorld;
        desc.BB10_BlackBerryWorld_InAppIDs = iapIDs;
        desc.iOS_InAppPurchaseAPI = InAppPurchaseAPIs.iOS_AppleStore;
        desc.iOS_AppleStore_InAppIDs = iapIDs;
        desc.iOS_AppleStore_SharedSecretKey = string.Empty;
        desc.Android_InAppPurchaseAPI = InAppPurchaseAPIs.Android_GooglePlay;
        desc.Android_GooglePlay_InAppIDs = iapIDs;
        desc.Android_GooglePlay_Base64Key = string.Empty;
        desc.Android_Amazon_InAppIDs = iapIDs;

        // Cleared so that Purchase is not blocked by a buy left pending before this Init.
        waiting = false;
        InAppPurchaseManager.Init(desc, new Reign.InAppPurchaseCreatedCallbackMethod(this.createdCallback));
    }

    private void createdCallback(bool succeeded)
    {
    }

    public void Purchase(string itemID)
    {
        try
        {
            // While a buy is pending, further calls are ignored; buyAppCallback and Init clear the
            // flag.
            if (!waiting)
            {
                waiting = true;
                Reign.InAppPurchaseManager.MainInAppAPI.Buy(itemID, new Reign.InAppPurchaseBuyCallbackMethod(this.buyAppCallback));
            }
        }
        catch (Exception)
        {
        }
    }

    private void buyAppCallback(string inAppID, string receipt, bool succeeded)
    {
        try
        {
            // Cleared before the result check so that a failed buy also unblocks Purchase.
            waiting = false;

            if (succeeded)
            {
                PurchaseArgs.PurchaseEventType purchaseResult = PurchaseArgs.PurchaseEventType.Successfull;
                PurchaseArgs purchaseArgs = new PurchaseArgs(purchaseResult, inAppID);

                // rise GA event
                GameAnalyticsSDK.GameAnalytics.NewBusinessEventGooglePlay("USD", 1, "MoneyPack", inAppID, "MoneyShop", receipt, string.Empty);
                PurchaseCompleted(purchaseArgs);
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Acts only on the Successfull type; it finds the pack whose Name equals productID, and any
    /// exception is swallowed.
    /// </summary>
    public static void PurchaseCompleted(PurchaseArgs oEventArgs)
    {
        try
        {
            if (oEventArgs.EventType == PurchaseArgs.PurchaseEventType.Successfull)
            {
                StoreManager storeManager = GetInstance();
                MoneyShopScreenView MSSView = storeManager.MyMoneyShopScreenController.gameObject.GetComponent<MoneyShopScreenView>();
                if (MSSView != null)
                {
                    MoneyPackItemData moneyPack = MSSView.moneyPacks.Find(mp => mp.Name == oEventArgs.productID);
                    storeManager.MyMoneyShopScreenController.AddCashAfterPurchase(moneyPack);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Keeps only the latest pack, so a second call before reconnection replaces the first.
    /// </summary>
    public void SendAddCashRequestLater(MoneyPackItemData moneyItem)
    {
        NeedToSendAddCash = true;
        MoneyPackToSend = moneyItem;
        CheckConnectionManager();
        _connectionManager.SetOnConnectionDelegate(CheckIfINeedToRemoteSendAddCashRequest);
    }

    public void CheckIfINeedToRemoteSendAddCashRequest()
    {
        if (NeedToSendAddCash)
        {
            // Cleared first so that each stored pack is sent at most once; the connection delegate
            // is then removed.
            NeedToSendAddCash = false;
            MyMoneyShopScreenController.RemoteSendAddCashAfterPurchase(MoneyPackToSend);
            CheckConnectionManager();
            _connectionManager.ResetOnConnectionDelegate();
        }
    }

    /// <summary>
    /// check if we have ConnectionManager
    /// if not then set it up
    /// </summary>
    private void CheckConnectionManager()
    {
        if (_connectionManager == null)
        {
            _connectionManager = ConnectionManager.GetInstance();
        }
    }

    #endregion

    #region Properties

    public static StoreManager Instance
    {
        get
        {
            return GetInstance();
        }
    }



    #endregion
}

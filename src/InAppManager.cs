/*
 * Drives Google Play in-app billing for the remove-ads product. A purchase or restore records what
 * was asked for in productID and isRestore, sets GD.IsPurchaseInProgress, and queries the
 * inventory of every configured ID. QueryInventorySucceededEvent then buys, reports an existing
 * purchase, or restores. PurchaseSucceededEvent finishes the flow through purchaseSucceeded, which
 * stores RemoveAds for CBManager.ShowAds. The billing callbacks are static events, so handlers are
 * attached only while the component is enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class InAppManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently woken instance, so other code can reach it without holding
    /// a reference.
    /// </summary>
    public static InAppManager INST;
    [SerializeField]string[] InAppIDs;

    public static bool IsPurchasSuccessful = true;

    public string RemoveAdsId
    {
        get
        {
            // Treats the first configured ID as the remove-ads product. An empty array makes this
            // getter throw.
            return InAppIDs[0];
        }
    }

    public void RestorePurchase()
    {
        _RestorePurchase();
    }

    public void PurchaseItem(string ItemID)
    {
        _PurchaseItem(ItemID);
    }

    /// <summary>
    /// Set by a purchase request and compared against the owned products once the inventory query
    /// returns.
    /// </summary>
    string productID;
    bool isRestore;

    void Awake()
    {
        INST = this;
        // Billing is initialized in Awake, which runs before OnEnable attaches the event handlers.
        Prime31.GoogleIAB.init(GD.HashKey);
        isRestore = false;
    }
	
    void OnEnable()
    {
        // Listen to all billing events
        GoogleIABManager.billingSupportedEvent += BillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += BillingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += QueryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += QueryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += PurchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += PurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += PurchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += ConsumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += ConsumePurchaseFailedEvent;
    }
    
    void OnDisable()
    {
        // Remove all event handlers
        GoogleIABManager.billingSupportedEvent -= BillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= BillingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= QueryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= QueryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= PurchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= PurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= PurchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= ConsumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= ConsumePurchaseFailedEvent;
    }

    public void _RestorePurchase()
    {
        // When offline, the request is dropped at once: the progress dialog closes, no query is
        // made, and GD.IsPurchaseInProgress is left as it was.
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            EtceteraAndroid.hideProgressDialog();
            productID = null;
            return;
        }

        isRestore = true;
        GD.IsPurchaseInProgress = true;
        GoogleIAB.queryInventory(InAppIDs);

    }

    public void _PurchaseItem(string str)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            EtceteraAndroid.hideProgressDialog();
            productID = null;
            return;
        }
        productID = str;
        isRestore = false;
        GD.IsPurchaseInProgress = true;
        GoogleIAB.queryInventory(InAppIDs);
    }

    /// <summary>
    /// Any product ID other than the remove-ads one skips the switch but still closes the dialog
    /// and clears the in-progress flag.
    /// </summary>
    void purchaseSucceeded(string data)
    {
        switch (data)
        {
            case "removeads.mommylong":
                PlayerPrefs.SetInt("RemoveAds", 1);
                Prime31.EtceteraAndroid.showAlert("Purchase Successful", "Ads have been removed successfully", "OK!");                
                break;

        }
        EtceteraAndroid.hideProgressDialog();
        GD.IsPurchaseInProgress = false;
    }



    #region Event Handlers

    void BillingSupportedEvent()
    {
    }
    
    
    void BillingNotSupportedEvent( string error )
    {
    }
    
    
    void QueryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
    {
        EtceteraAndroid.hideProgressDialog();

        if (purchases == null || skus == null)
            return;
        
        // For a purchase, an owned product that matches productID only raises an already-purchased
        // alert. An empty purchase list means nothing is owned, so the purchase flow starts.
        if (!isRestore)
        {
            if (purchases.Count > 0)
            {
                for (int i = 0; i < purchases.Count; i++)
                {
                    if (productID == purchases[i].productId)
                    {
                        switch (productID)
                        {
                            case "removeads.mommylong":
                                Prime31.EtceteraAndroid.showAlert("Remove Ads", "Product is already purchased.", "OK!");
                                GD.IsPurchaseInProgress = false;
                                break;
                        }
                        return;
                    }
                }
            }
            else
                GoogleIAB.purchaseProduct(productID);
        }
        else
        {
            // A restore treats any owned product as the remove-ads product and unlocks it through
            // purchaseSucceeded, which also clears the in-progress flag.
            if (purchases.Count > 0)
            {
                purchaseSucceeded("removeads.mommylong");
                isRestore = false;
                Prime31.EtceteraAndroid.showAlert("Restore Successful", "All your previous purchases are restored.", "OK!");                
            }
            else
            {
                isRestore = false;
                Prime31.EtceteraAndroid.showAlert("Restore Successful", "You have nothing to restore.", "OK!");
                GD.IsPurchaseInProgress = false;
            }
        }
    }
    
    
    void QueryInventoryFailedEvent( string error )
    {
        Debug.Log("queryInventoryFailedEvent: " + error);

        // When the inventory cannot be read, a purchase request still goes ahead with the stored
        // productID, while a restore reports failure.
        if(!isRestore)
            GoogleIAB.purchaseProduct(productID);
        else            
            Prime31.EtceteraAndroid.showAlert("Restore Failed", "Try after some time.", "OK!");        
                   
        GD.IsPurchaseInProgress = false;
    }

    void PurchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
    {
    }
    
    
    void PurchaseSucceededEvent( GooglePurchase purchase )
    {
        EtceteraAndroid.hideProgressDialog();
        purchaseSucceeded(purchase.productId);
    }
    

    void PurchaseFailedEvent( string error, int i )
    {   
		Debug.Log("MainMenu - purchase failed with error: " + error);    
		GD.IsPurchaseInProgress = false;
    }
    
    
    void ConsumePurchaseSucceededEvent( GooglePurchase purchase )
    {
    }
    
    
    void ConsumePurchaseFailedEvent( string error )
    {
    }

    #endregion
}

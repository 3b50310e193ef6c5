/*
 * Device-based payment service built on the Unibill library. Init authenticates with the device
 * id, subscribes the purchase handlers and initialises Unibill. A completed purchase is mapped
 * from its product id to an ItemType and passed to the purchase callback. On first run it waits
 * for Unibill before restoring transactions, and after authorisation it polls the server for
 * wealth changes in a loop that never ends by itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnibillPurchaseService : StandalonePaymentService
{
    public override AuthRequest GetAuthRequest()
    {
        // Authenticates by device id with the platform tag APPLEIOS.
        return new DeviceAuthRequest(GlobalSetup.DeviceID, "APPLEIOS");
    }
    
    public override void Auth(string userID)
    {
        StartCoroutine(RequestAuthCoroutine(GetAuthRequest()));
    }
    
    public override void InviteFriends()
    {
        Debug.Log("Inviting friends:" + GetPartnerName());
    }
    
    public override void ParseParams(string userid = "")
    {
    }
    
    public override string GetPartnerName()
    {
        return "DUA";
    }
    
    public override void OverwriteUserId(string userid)
    {
    }
    
    /// <summary>
    /// Время ответа сервера авторизации, нужно чтоб все похезали - лучше уж убить
    /// юзера - пусть перезаходит.
    /// </summary>
    /// <returns>The auth timeout.</returns>
    public override float GetAuthTimeout()
    {
        //Specially increased
        return 16.0f;
    }    
    
    public override void Init(PurchaseCallback anPurchaseCallback, IntegrationCallback aCallback, string userid)
    {
        base.Init(anPurchaseCallback, aCallback, userid);
        Auth(userid);

        // Handlers are subscribed before Unibiller.Initialise, so events raised during
        // initialisation reach them.
        Unibiller.onBillerReady += onBillerReady;  
        Unibiller.onTransactionsRestored += onTransactionsRestored;
        Unibiller.onPurchaseCancelled += onCancelled;
        Unibiller.onPurchaseFailed += onFailed;
        Unibiller.onPurchaseComplete += onPurchased;
        Unibiller.Initialise();
    }

    private void onBillerReady(UnibillState state) 
    {
        Debug.Log("onBillerReady:" + state);
    }

    private void onTransactionsRestored (bool success) 
    {
        // now that transactions are restored we can check the inventory.
        Debug.Log("Transactions restored." + Session.IntegrationService.HasEnchant(WealthType.PREMIUM_ACCOUNT));
    }

    private void onPurchased (PurchasableItem item) 
    {
        // grant the player supplies according to the item that was purchased.

        Debug.Log("Purchase OK: " + item.Id);
        Debug.Log(string.Format("{0} has now been purchased {1} times.", item.name, Unibiller.GetPurchaseCount(item)));
        // Any purchase other than the two listed ruby packs sets the noads preference to 1.
        if(item.Id != "purchase_25_rubies_playstore" && item.Id != "purchase_55_rubies_playstore")
        {
            PlayerPrefs.SetInt("noads", 1);
            Debug.Log("make master");
        }
        // The product id must match an ItemType name exactly, or Enum.Parse throws before the
        // callback runs.
        ItemType type = (ItemType) Enum.Parse (typeof(ItemType), item.Id);
        // Balance is passed as 0 and the amount comes from GetItemValue; when the callback is
        // DefaultPurchaseCallback.PurchaseMade, that amount is doubled if the save holds
        // UltimateRuby.
        purchaseCallback.Invoke(type, 0,  IntegrationService.GetItemValue(type));
		Session.IntegrationService.SaveCurrentState();
    }

    // purchase cancelled.
    private void onCancelled (PurchasableItem item) 
    {
        Debug.Log("Purchase cancelled: " + item.Id);
    }

    // purchase failed (which for unity means the user went offline)
    private void onFailed (PurchasableItem item) 
    {
        Debug.Log("Purchase failed: " + item.Id);
    }
    
    public override void Purchase(ItemType type)
    {
        Debug.Log("Trying to purchase item: " + type);
        // The Unibill product id is the ItemType name, which matches the Enum.Parse in
        // onPurchased.
        string sku = type.ToString();

        // initiate a purchase. when the purchase is completed, one of the above callbacks will fire.
        Unibiller.initiatePurchase (sku, string.Empty);
    }

    void OnDisable() 
    {
    }
    
    public override void OnFirstRun()
    {
        StartCoroutine(RestoreTransactionCoroutine());
    }

    private IEnumerator RestoreTransactionCoroutine()
    {
        // Polls every 0.1 s until Unibill reports it is initialised, then restores once.
        while (!Unibiller.Initialised)
        {
            yield return new WaitForSeconds(0.1f);
        }
        Unibiller.restoreTransactions();
    }
    
    public override void SyncFriends(string syncData)
    {
    }
    
    public override string GetClientId()
    {
        return GlobalSetup.DeviceID;
    }
    
    /// <summary>
    /// Holds the polling coroutine so that repeated authorisations start it only once.
    /// </summary>
    private Coroutine serverIncome;

    public override void OnAuthorized()
    {
        // Marks the integration service ready before polling starts.
        Session.IntegrationService.Ready = true;
        if (serverIncome == null) serverIncome = StartCoroutine(AcceptServerIncome());
    }

    private IEnumerator AcceptServerIncome()
    {
        while (true)
        {
            // Each cycle waits 1 s, checks the server, then waits 20 s, so checks come about 21 s
            // apart and the first comes 1 s after authorisation.
            yield return new WaitForSeconds(1.0f);
            AcceptServerWealthChanges();
            yield return new WaitForSeconds(20.0f);   
        }
    }
    
    public override Language GetDefaultLanguage()
    {
        return Language.English;
    }
    
    public override string GetItemPrice(ItemType type)
    {
        // Formats the numeric price with the localized template; a template "{0} $" and price 0.99
        // give "0.99 $".
        return string.Format(Localization.Get("msa_item_name_template"), Session.IntegrationService.GetItemPriceFloat(type));
    }

    protected void SetAuthorizationInfo(string data)
    {
        // Stored under the auth_info PlayerPrefs key; HasBeenLoggedIn treats any non-empty stored
        // value as logged in.
        PlayerPrefs.SetString("auth_info", data);
    }

    protected string GetAuthorizationInfo()
    {
        return PlayerPrefs.GetString("auth_info");
    }

    protected bool HasBeenLoggedIn()
    {
        return !string.IsNullOrEmpty(GetAuthorizationInfo());
    }

    public override bool CanLoginWithFacebook()
    {
        return true;
    }
}

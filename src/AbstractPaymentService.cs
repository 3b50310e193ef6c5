/*
 * A payment service base keeps the purchase callback for subclasses and routes authorization, post
 * requests and transaction reports through the shared Session.IntegrationService; store-specific
 * work is left to the abstract members. Init stores the purchase callback, puts the integration
 * callback on the shared service, then hands the user id to ParseParams. Entering the menu reports
 * transactions and saves progress to the server if needed, while entering a mission only reports
 * transactions.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A payment service (store and partner): authorizes the player, sells items, and takes part in
/// wealth changes. It sits next to the IntegrationService, which sends its requests.
/// </summary>
public abstract class AbstractPaymentService : MonoBehaviour
{
    protected PurchaseCallback purchaseCallback;

    public virtual void Init(PurchaseCallback anPurchaseCallback, IntegrationCallback aCallback, string userid)
    {
        purchaseCallback = anPurchaseCallback;
        // The callback goes on the session-wide integration service rather than on this component,
        // so the latest Init decides it for every user of that service.
        Session.IntegrationService.callback = aCallback;
        ParseParams(userid);
    }

    /// <summary>
    /// Authorizes with the request; a failure or timeout goes to the callback's OnConnectionFailed.
    /// </summary>
    protected IEnumerator RequestAuthCoroutine(AuthRequest authRequest)
    {
        // The service is captured once, so the error handler reports to the same service the
        // request went through.
        var service = Session.IntegrationService;
        // Success does nothing here; on failure or timeout the warning is always logged, and
        // OnConnectionFailed runs only when an ActiveCallback is set.
        return service.Authorize(authRequest, GetAuthTimeout(), () => { }, error =>
        {
            Debug.LogWarning("Authorization failed: " + error);
            if (service.ActiveCallback != null) service.ActiveCallback.OnConnectionFailed(error);
        });
    }

    protected IEnumerator SendPostRequest(Request request, Action<WWWRequest> onSuccess)
    {
        return Session.IntegrationService.SendPostRequest(request, onSuccess);
    }

    public virtual void OnEnteredMenu()
    {
        Session.IntegrationService.ReportTransactions();
        Session.SaveProgressToServerIfNeeded();
    }

    public virtual void OnEnteredMission()
    {
        Session.IntegrationService.ReportTransactions();
    }

    public abstract AuthRequest GetAuthRequest();
    public abstract void Auth(string userID);
    public abstract void InviteFriends();
    public abstract void ParseParams(string userid = "");
    public abstract string GetPartnerName();
    public abstract void OverwriteUserId(string userid);
    public abstract float GetAuthTimeout();
    public abstract void Purchase(ItemType type);
    public abstract void OnFirstRun();
    public abstract void SyncFriends(string syncData);
    public abstract string GetClientId();
    public abstract Language GetDefaultLanguage();
    public abstract string GetItemPrice(ItemType type);
    public abstract bool CanLoginWithFacebook();
    public abstract void OnAuthorized();
    public abstract void IncomeTimerEnded(WealthType wealthType);
    public abstract void ProcessGift(GiftResponse giftResponse);
    public abstract void OnWealthChanged(WealthType type, int newValue, int delta, TransactionType txType, DateTime updateTime);
    public abstract void NotifyWhenLivesFull(bool onlyWhenEmpty);
}

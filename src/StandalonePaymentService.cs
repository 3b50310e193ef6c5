/*
 * Base payment service that keeps wealth in step with the server and runs the lives timer locally.
 * AcceptServerWealthChanges fetches server balances and, only while no local transactions are
 * unreported, moves positive bonus-ruby balances into rubies and grants premium. OnWealthChanged
 * and Init maintain the next-life countdown through SetSecondsTilNextIncome and LastHeartIncrease.
 * NotifyWhenLivesFull builds on that countdown to schedule a local notification for full lives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class StandalonePaymentService : AbstractPaymentService
{
    public override void IncomeTimerEnded(WealthType wealthType)
    {       
    }

    public override void ProcessGift(GiftResponse giftResponse)
    {
        // Only life gifts have an effect, adding one life locally; other gift types are ignored.
        switch (giftResponse.type)
        {
            case GiftType.Life:
                Session.IntegrationService.AddLocally(WealthType.LIVES, 1, TransactionType.LifeGift, DateTime.UtcNow);
                break;
        }
    }

    protected void AcceptServerWealthChanges()
    {           
        GetWealthRequest getWealthRequest = Session.IntegrationService.GetWealthRequest();
        StartCoroutine(SendPostRequest(getWealthRequest, delegate(WWWRequest request)
        {
            // Server balances are applied only when no local transactions remain unreported;
            // otherwise this round does nothing.
            if (Session.IntegrationService.GetUnreportedTransactionsCount() == 0)
            {
                try
                {
                    List<WealthResponse> wLocals = WWWRequestEncoder.DecodeResponseArray<WealthResponse>(request);
                    foreach (var w in wLocals)
                    {
                        // Enum.Parse throws for an unknown type name; the catch below logs it, and
                        // the remaining entries are skipped.
                        WealthType wealthType = (WealthType)Enum.Parse(typeof(WealthType), w.type);
                        if (wealthType == WealthType.BONUS_RUBIES)
                        {                            
                            if (w.balance > 0)
                            {                                                                
                                // The ruby credit runs in the callback given to ReportConsume,
                                // which receives the negated balance: 30 bonus rubies report -30,
                                // then credit 30 rubies and save.
                                int balance = w.balance;
                                Session.IntegrationService.ReportConsume(wealthType, -balance, 0, TransactionType.BonusIncome, () =>
                                {
                                    Debug.Log("Adding " + balance + " rubies from server");
                                    Session.IntegrationService.Add(WealthType.RUBIES, balance, TransactionType.BonusIncome);                                        
                                    Session.IntegrationService.SaveCurrentState();
                                });                                
                            }
                        }
                        else if (wealthType == WealthType.PREMIUM_ACCOUNT)
                        {
                            // Any positive premium balance grants the premium enchant; a zero
                            // balance revokes nothing.
                            if (w.balance > 0)
                            {
                                Session.IntegrationService.GiveEnchant(WealthType.PREMIUM_ACCOUNT);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("Error while sync wealth: " + e);
                }
            }
        }));
    }

    public override void OnWealthChanged(WealthType type, int newValue, int delta, TransactionType txType, DateTime updateTime)
    {        
        if (type == WealthType.LIVES)
        {
            // Reaching the maximum clears the pending life timer.
            if (newValue == RubySetup.MaxLives)
            {
                Debug.Log("Max lives:" + newValue);
                Session.IntegrationService.RemoveNextIncome(WealthType.LIVES);
            }
            else if (txType == TransactionType.LifeIncomeByTimer ||
                    txType == TransactionType.SpendLife && (newValue - delta) >= RubySetup.MaxLives)
            {
                // The countdown restarts when a life arrived by timer, or when a life was spent
                // from a full stock, where newValue - delta is the old value (&& binds tighter
                // than ||). With a 1800 s delay and updateTime 10 s ago, 1790 s remain.
                DateTime nextIncomeTime = updateTime.AddSeconds((double)RubySetup.LifeIncomeDelay);
                TimeSpan timeLeft = nextIncomeTime - DateTime.UtcNow;                
                Session.IntegrationService.SetSecondsTilNextIncome(WealthType.LIVES, (long)timeLeft.TotalSeconds);
                Debug.Log("Current lives: " + newValue + " next:" +
                                               Session.IntegrationService.GetNextWealthUpdateDelay(
                                                   WealthType.LIVES));
                // Anchors the countdown; Init measures the lives earned while away from this time.
                Session.IntegrationService.LastHeartIncrease = updateTime;
            }            
        }
        
    }

    public override void NotifyWhenLivesFull(bool onlyWhenEmpty)
    {
        int currentLives = Session.IntegrationService.Get(WealthType.LIVES);
        if (currentLives < RubySetup.MaxLives)
        {
            // With onlyWhenEmpty, a notification is scheduled only at zero lives; full lives never
            // schedule one.
            if (currentLives == 0 || !onlyWhenEmpty)
            {
                // Time to full is the wait for the next life plus one delay for each further
                // missing life: with max 5, 2 lives, 300 s to the next life and a 1800 s delay,
                // 300 + 2*1800 = 3900 s.
                float delay = Session.IntegrationService.GetNextWealthUpdateDelay(WealthType.LIVES) +
                              (RubySetup.MaxLives - 1 - currentLives)*RubySetup.LifeIncomeDelay;
                // Clears every pending local notification first, not only earlier lives
                // notifications.
                Notifications.RemoveAllLocalNotifications();
                Notifications.ScheduleLocalNotification(DateTime.UtcNow.AddSeconds(delay), Localization.Get("LivesFull"), Localization.Get("BackToGame"));
            }
        }
    }

    public override void Init(PurchaseCallback anPurchaseCallback, IntegrationCallback aCallback, string userid)
    {
        base.Init(anPurchaseCallback, aCallback, userid);
        DateTime currentTime = DateTime.UtcNow;
        DateTime lastHeartIncrease = Session.IntegrationService.LastHeartIncrease;
        TimeSpan diffTimespan = currentTime.Subtract(lastHeartIncrease);
        Debug.LogWarning("Timespan: " + diffTimespan);
        Debug.LogWarning("currentTime: " + currentTime);
        Debug.LogWarning("Session.IntegrationService.LastHeartIncrease: " + lastHeartIncrease);
        // Lives earned offline are the whole delays elapsed since LastHeartIncrease: 4000 s
        // elapsed with an 1800 s delay gives 2.
        int livesForIncrease = (int)(diffTimespan.TotalSeconds/RubySetup.LifeIncomeDelay);
        int livesSum = Session.IntegrationService.Get(WealthType.LIVES) + livesForIncrease;
        if (livesForIncrease > 0)
        {    
            Debug.LogWarning("Adding: " + livesForIncrease + " lives");
            Session.IntegrationService.AddLocally(WealthType.LIVES, livesForIncrease, TransactionType.LifeIncomeByTimer,
                                                  DateTime.UtcNow);
        }

        // When the total reaches the max, the anchor resets to now and no next-income time is set
        // here.
        if (livesSum >= RubySetup.MaxLives)
        {
            Session.IntegrationService.LastHeartIncrease = currentTime;
        }
        else
        {
            // Otherwise the next life comes one delay after the last credited one: with the same
            // 4000 s and 1800 s it lands 5400 s after the anchor, 1400 s from now.
            DateTime nextIncreasetime =
                lastHeartIncrease.AddSeconds(RubySetup.LifeIncomeDelay*(1 + livesForIncrease));
            Debug.LogWarning("Next increase at: " + nextIncreasetime);
            long oldTime = (long) nextIncreasetime.Subtract(DateTime.UtcNow).TotalSeconds;
            Debug.LogWarning("Next income in: " + oldTime);
            Session.IntegrationService.SetSecondsTilNextIncome(WealthType.LIVES, oldTime);
        }
    }

    public override void OnAuthorized()
    {
        // Both bonus checks run on each authorisation; BonusSetup decides whether anything is
        // granted.
        BonusSetup.GrantRegistrationBonusIfAvailable(Session.IntegrationService);
        BonusSetup.GrantChainedBonusIfAvailable(Session.IntegrationService);
    }
}

/*
 * Applies a completed purchase to the player's wealth. A premium account grants the premium
 * enchant, appends the premium bonuses to the login data and shows the gifts popup, while any
 * other item type credits rubies. Both paths end with SaveCurrentState.
 */
using UnityEngine;


public static class DefaultPurchaseCallback
{
    public static void PurchaseMade(ItemType type, int balance, int amountAdded)
    {
        switch (type)
        {
            case ItemType.premium_account:
                    Session.IntegrationService.GiveEnchant(WealthType.PREMIUM_ACCOUNT);
                    Session.IntegrationService.LoginData.bonuses.AddRange(BonusSetup.ProcessAndGetPremiumBonuses());
                    Session.IntegrationService.ShowGiftsAndBonusesPopup();
                    Session.IntegrationService.SaveCurrentState();
                break;
            default:
                var save = Session.LoadSave();
                // Example: amountAdded 25 with the UltimateRuby artifact in the save credits 50
                // rubies.
                if (save.HasArtifact(ArtifactKind.UltimateRuby))
                {
                    Debug.Log("Has UltimateRuby, doubling bought rubies");
                    amountAdded *= 2;
                }
                Session.IntegrationService.Add(WealthType.RUBIES, amountAdded, TransactionType.PurchaseRubies);
				Session.IntegrationService.SaveCurrentState();
                break;
        }
    }
}

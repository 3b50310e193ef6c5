/*
 * Per-partner settings: feature switches for profiles, multiplayer, chat, purchases, login,
 * friends and sharing, plus a price table by item type and icons for sharing and currency.
 * ItemPrice holds one price entry.
 */
using System.Collections.Generic;

internal class PartnerConfig
{
    public bool ProfilesEnabled;
    public bool KeyOptionsEnabled = false;
    public bool FullMultiplayer;
    public bool MultiplayerDisabled = false;
    public bool ChatDisabled = false;
    public bool RealMoneyPurchaseDisabled = false;
    public bool AuthDisabled = false;
    public bool CanLoginWithFb = false;
    public bool CanLoginWithOk = false;
    public bool IsFriendsSupported = false;
    public bool CanShare = false;
    public bool AutoShare = false;
    /// <summary>
    /// Starts empty; the indexer throws for an ItemType that was never added.
    /// </summary>
    public Dictionary<ItemType, ItemPrice> Prices = new Dictionary<ItemType, ItemPrice>();
    public int AddMonsterLevelBySpentRubies = 500;
    public ShareImageSize ShareImageSize = ShareImageSize.Small;
    public string PartnerShareIcon = string.Empty;
    public string PartnerCurrencyIcon = string.Empty;
}

internal class ItemPrice
{
    public float price;
    public int baseRubies;
    public int bonusRubies;
    public float priceUsd;
    public int productId;

    public ItemPrice(float price, int baseRubies, int bonusRubies, float priceUsd, int productId = 0)
    {
        this.price = price;
        this.baseRubies = baseRubies;
        this.bonusRubies = bonusRubies;
        this.priceUsd = priceUsd;
        this.productId = productId;
    }

    /// <summary>
    /// Base plus bonus, so 100 base and 20 bonus give 120.
    /// </summary>
    public int GetValue()
    {
        return baseRubies + bonusRubies;
    }
}

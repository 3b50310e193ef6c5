/*
 * Represents one owned artifact: its kind, level, serial, durability and optional expiry, with all
 * per-kind settings read through Config. The ownership gates IsWorking, CanBeEquipped, CanUpgrade,
 * CanSell and CanRepair first ask the player whether it owns this artifact. If it does not, they
 * call Destroy, which sets the serial to -1 and passes the artifact to
 * ArtifactItemSlots.DestroyArtifact, and then return false. Prices come from the config's
 * level-indexed curves, and LastDurabilityCheck is stamped with Time.time at construction and on
 * equip.
 */
#region Using Directives

using UnityEngine;

#endregion

public class Artifact
{
    public Artifact()
    {
        // Even the parameterless constructor stamps the check time, so LastDurabilityCheck starts
        // at the moment of creation.
        DurabilityChecked();
    }

    public Artifact(ArtifactKind artifactKind, int level, int serial)
    {
        Level = level;
        Serial = serial;
        ArtifactKind = artifactKind;
        DurabilityChecked();
    }

    /// <summary>
    /// The field: target puts SerializeField on the property's hidden backing field, so Unity
    /// serializes ArtifactKind although its setter is private.
    /// </summary>
    [field: SerializeField]
    public ArtifactKind ArtifactKind { get; private set; }

    public pint Level { get; private set; }
    public int Serial { get; private set; }
    public float Durability;
    public System.DateTime? expireDate;
    internal ArtifactSlot slot;
    internal int positionInSlot = -1;
    internal float LastDurabilityCheck;
    private ArtifactItemSlot currentStandartItemSlot;

    internal ArtifactItemSlot CurrentStandartItemSlot => currentStandartItemSlot;

    /// <summary>
    /// Looked up on each access rather than cached, so every price and slot query goes through this
    /// table.
    /// </summary>
    public ArtifactsConfig Config => ArtifactsSetup.Artifacts[ArtifactKind];

    public bool CanExpire()
    {
        return expireDate != null;
    }

    public bool IsExpired()
    {
        // Unlike CanExpire, a missing date counts as expired here; otherwise the date is compared
        // with local time.
        return expireDate == null || expireDate.Value < System.DateTime.Now;
    }

    public bool IsOwnedBy(SessionPlayer player)
    {
        return player.OwnsArtifact(this);
    }

    internal bool IsWorking(SessionPlayer player)
    {
        if (!IsOwnedBy(player))
        {
            Destroy();
            return false;
        }

        // Durability must exceed 0.0001, so tiny float leftovers count as broken, and the config
        // slot must not be None.
        return Durability > 0.0001f && GetWorkingSlot() != ArtifactSlot.None;
    }

    public bool CanBeEquipped(SessionPlayer player)
    {
        if (!IsOwnedBy(player))
        {
            Destroy();
            return false;
        }

        if (GetWorkingSlot() == ArtifactSlot.None)
        {
            return false;
        }

        return Durability > 0.0001f;
    }

    public ArtifactSlot GetWorkingSlot()
    {
        return Config.Slot;
    }

    public string GetDescription()
    {
        return Localization.Get(ArtifactKind + "Descr");
    }

    public string GetStatsDescription(SessionPlayer player, int level = 0)
    {
        if (level == 0)
        {
            level = Level;
        }

        return Config.ArtifactDescription(ArtifactKind, level, player);
    }

    public bool CanUpgrade(SessionPlayer player)
    {
        if (!IsOwnedBy(player))
        {
            Destroy();
            return false;
        }

        return Level < Config.MaxArtifactLevel;
    }

    public int GetUpgradeCost()
    {
        // With a gold curve the cost follows the level; otherwise it is one fiftieth of the buy
        // price at the player's highest unlocked level, in integer division, e.g. 1240 gives 24.
        if (Config.UpgradeCostGold != null)
            return Config.UpgradeCostGold.GetIntValue(Level);
        else
            return Config.BuyPriceGold.GetIntValue(Session.GetPlayer().GetMaxUnlockedLevel()) / 50;
    }

    public float GetUpgradeProbability()
    {
        return Config.UpgradeProbability.GetValue(Level);
    }

    public bool CanSell(SessionPlayer player)
    {
        if (!IsOwnedBy(player))
        {
            Destroy();
            return false;
        }

        return Config.CanSell;
    }

    public int GetSellPrice()
    {
        float basePrice = Config.SellPriceGold != null
                              ? Config.SellPriceGold.GetValue(Level)
                              : Config.BuyPriceGold.GetValue(Level) / 2.5f;

        // Durability scales the base price, which is rounded to a multiple of ten and floored at
        // 100: a buy price of 2000 gives a base of 800; at durability 0.5 that is 400; at
        // durability 0.1 it is 80, raised to 100.
        return Mathf.Max(100, Mathf.RoundToInt(basePrice * Durability / 10f) * 10);
    }

    public int GetRepairPriceRubies()
    {
        // Rounds down, e.g. 12.9 rubies becomes 12.
        return Mathf.FloorToInt(Config.RepairCostRubies.GetValue(Level));
    }

    public int GetRepairPriceGold()
    {
        // Same base as the sell price but without the durability factor, so the gold repair price
        // does not depend on wear; it is at least 100.
        float basePrice = Config.SellPriceGold != null
                              ? Config.SellPriceGold.GetValue(Level)
                              : Config.BuyPriceGold.GetValue(Level) / 2.5f;

        return Mathf.Max(100, Mathf.RoundToInt(basePrice));
    }

    public int GetBuyPrice()
    {
        // Rounds down to a multiple of ten, e.g. 1287.5 becomes 1280.
        return Mathf.FloorToInt(Config.BuyPriceGold.GetValue(Level) / 10f) * 10;
    }

    public void IncreaseLevel()
    {
        // No cap is applied here; the MaxArtifactLevel limit is checked only in CanUpgrade.
        Level = Level + 1;
    }

    public int ExpireAfter()
    {
        if (expireDate != null)
        {
            System.TimeSpan? deltaTime = expireDate - System.DateTime.UtcNow;

            // Whole seconds left, measured against UTC, negative once past; the cast truncates, so
            // 1.9 seconds gives 1.
            return (int)(deltaTime.Value).TotalSeconds;
        }

        return 0;
    }

    public void Destroy()
    {
        // Serial -1 marks the instance as invalid before it is removed from the item slots.
        Serial = -1;
        ArtifactItemSlots.DestroyArtifact(this);
    }

    public bool CanRepair(SessionPlayer player)
    {
        if (!IsOwnedBy(player))
        {
            Destroy();
            return false;
        }

        // Any durability short of full, allowing for float error just under 1, can be repaired.
        return Durability < 0.9999f;
    }

    public override string ToString()
    {
        return string.Format("ArtifactKind: {0}, Level: {1}, Serial: {2}, Durability: {3}, ExpireDate: {4}, Slot: {5}",
                             ArtifactKind, Level, Serial, Durability, expireDate, GetWorkingSlot());
    }

    public void DurabilityChecked()
    {
        LastDurabilityCheck = Time.time;
    }

    public void SetLevelLabel(UILabel lvlLabel, GameObject lvlLabelgameObject)
    {
        // Level 1 hides the label; lower levels show "level/max", e.g. "3/5"; the max level shows
        // the [level] marker and the max.
        if (Level != 1)
        {
            NGUITools.SetActive(lvlLabelgameObject, true);

            if (Level != Config.MaxArtifactLevel)
            {
                lvlLabel.text = Level + "/" + Config.MaxArtifactLevel;
            }
            else
            {
                lvlLabel.text = "[level]" + Config.MaxArtifactLevel;
            }
        }
        else
        {
            NGUITools.SetActive(lvlLabelgameObject, false);
        }
    }

    public void OnEquip()
    {
        DurabilityChecked();
    }
}

/*
 * Describes an artifact offered in the shop and turns it into an owned Artifact when it is bought.
 * Its level is rolled lazily: the first call to GetArtifactLevel picks a value between the
 * config's min and max curves at the player's highest unlocked level and stores it in Level. The
 * price, description and label therefore all use the same roll. ConvertToArtifact checks for a
 * free slot, spends gold, creates the artifact and collects it, and opens a popup when a slot or
 * gold is missing.
 */
#region Using Directives

using System;

using UnityEngine;

#endregion

[Serializable]
public class ArtifactInShop
{
    public ArtifactKind ArtifactKind;

    public ArtifactsConfig Config;

    public int Level;

    public int GetArtifactLevel()
    {
        // Level 0 means not yet rolled; any nonzero value, from the inspector or an earlier call,
        // is returned as is.
        if (Level == 0)
        {
            if (Config.ShopArtifactLevelMax == null || Config.ShopArtifactLevelMin == null)
            {
                Debug.LogWarning("Artifact has no ShopArtifactLevel attr!" + Config);
                // This fallback is not stored, so the warning repeats on each call.
                return 1;
            }

            int levelMax = Config.ShopArtifactLevelMax.GetIntValue(GetMaxUnlockedLevelIndex());
            int levelMin = Config.ShopArtifactLevelMin.GetIntValue(GetMaxUnlockedLevelIndex());

            if (levelMax > levelMin)
            {
                // Integer Random.Range excludes the upper bound, hence the +1; min 2 and max 4
                // give 2, 3 or 4.
                Level = UnityEngine.Random.Range(levelMin, levelMax + 1);
                return Level;
            }
            else
            {
                if (levelMax < levelMin)
                {
                    Debug.LogError("Wrong min/max level configuration for artifact level in shop:" + ArtifactKind);
                }

                // Equal bounds give that one level; an inverted range is logged and still uses the
                // max.
                Level = levelMax;

                return Level;
            }
        }
        else
        {
            return Level;
        }
    }

    private int GetMaxUnlockedLevelIndex()
    {
        var player = Session.GetPlayer();

        return player.GetMaxUnlockedLevel();
    }

    public string GetDescription()
    {
        return Localization.Get(ArtifactKind + "Descr");
    }

    public string GetStatsDescription(SessionPlayer player, int level = 0)
    {
        if (level == 0)
        {
            level = GetArtifactLevel();
        }

        return Config.ArtifactDescription(ArtifactKind, level, player);
    }

    public override string ToString()
    {
        return string.Format("ArtifactKind: {0}, config: {1}", ArtifactKind, Config);
    }

    public int GetPrice()
    {
        return Config.GetArtifactBuyPrice(GetArtifactLevel());
    }

    public ArtifactSlot GetWorkingSlot()
    {
        return Config.Slot;
    }

    internal Artifact ConvertToArtifact(SessionPlayer currentPlayer, ArtifactSlot desiredSlot, int desiredSlotPos, Action onClose = null, Action onConvert = null)
    {
        // The other overload does all the buying; the artifact is moved to the requested slot
        // position only when one came back.
        Artifact result = ConvertToArtifact(currentPlayer, onClose, onConvert);

        if (result != null)
        {
            currentPlayer.MoveArtifactToSlotPos(result, desiredSlot, desiredSlotPos, false, true);
        }

        return result;
    }

    internal Artifact ConvertToArtifact(SessionPlayer currentPlayer, Action onClose = null, Action onConvert = null)
    {
        int price = GetPrice();

        bool clear = false;

        bool hasEmptySlot = false;
        // A missing slot stops the purchase before any gold is touched; clear stays false and goes
        // both here and to CollectArtifact.
        if (!currentPlayer.HasEmptySlot(GetWorkingSlot(), clear, ref hasEmptySlot))
        {
            GuiBase.OpenBuySlotPopup();
            return null;
        }

        Artifact artifact = null;

        // Gold is consumed before the artifact is created; if collecting fails afterwards, only a
        // warning is logged.
        if (currentPlayer.ConsumeGold(price))
        {
            artifact = currentPlayer.CreateArtifact(ArtifactKind, GetArtifactLevel());
            if (!currentPlayer.CollectArtifact(artifact, ArtifactCollectType.Bought, clear))
            {
                Debug.LogWarning("Zabrali goldu, a art ne dali! padli!");
            }
        }
        else
        {
            // With too little gold, the payment window gets the price and both callbacks, and null
            // is returned.
            GuiBase.OpenGoldPaymentWindow(price, "YouNeedMoreGoldDescr2", onClose, onConvert);
            Debug.Log("no gold for buy" + this);
        }

        return artifact;
    }

    public void SetLevelLabel(UILabel lvlLabel, GameObject lvlLabelgameObject)
    {
        // Same label rules as the owned artifact, but using the shop level, which the first call
        // here may roll.
        if (GetArtifactLevel() != 1)
        {
            NGUITools.SetActive(lvlLabelgameObject, true);

            if (GetArtifactLevel() != Config.MaxArtifactLevel)
            {
                lvlLabel.text = GetArtifactLevel() + "/" + Config.MaxArtifactLevel;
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
}

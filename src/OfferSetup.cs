/*
 * Chooses an offer to show for a campaign event, weighting candidates per campaign and event and
 * skipping ones already shown until none is left. GetOffer loads the save and asks
 * GetAllowedOffers for unshown entries that pass Offer.Fit. If none remain, it clears the shown
 * marks and retries. It then draws one by weight, marks it shown and soft-saves. Offer definitions
 * come from the Offers list, which the static constructor indexes by id into OffersDict.
 */
using System.Collections.Generic;
using UnityEngine;

public static class OfferSetup
{
    private static List<Offer> Offers = new List<Offer>();

    /// <summary>
    /// A larger weight makes an offer more likely relative to the others in the same event. Every
    /// id listed here needs a matching Offer in OffersDict, because GetAllowedOffers indexes it
    /// directly. An event with an empty table never yields an offer.
    /// </summary>
    private static Dictionary<Campaign, Dictionary<OfferEvent, Dictionary<OfferId, float>>> Events = new Dictionary<Campaign, Dictionary<OfferEvent, Dictionary<OfferId, float>>>()
    {
        {
            Campaign.CampaignOne,
            new Dictionary<OfferEvent, Dictionary<OfferId, float>>()
            {
                { OfferEvent.GameStart, new Dictionary<OfferId, float>()
                {
                    { OfferId.PremiumAccount, 1 },
                    { OfferId.PlatinumReactionCatalyst, 1 },
                    { OfferId.Hammer, 1 },
                    { OfferId.Jetpack, 1 },

                    { OfferId.Gold, 1 },
                    { OfferId.Boiler, 1 }
                }},
                {
                    OfferEvent.LevelLose, new Dictionary<OfferId, float>()
                    {
                        { OfferId.Boiler, 1 }
                    }
                }
            }
        },
        {
            Campaign.CampaignTwo,
            new Dictionary<OfferEvent, Dictionary<OfferId, float>>()
            {
                { OfferEvent.GameStart, new Dictionary<OfferId, float>() {
                    { OfferId.PremiumAccount, 1 },
                    { OfferId.WisdomCrownOfTheAncients, 1 },
                    { OfferId.ElfArcher, 1 },
                    { OfferId.ChainLightning, 1 },
                    { OfferId.Gold, 1 },
                    { OfferId.PredatorFlower, 1 },
                }},
                {
                    OfferEvent.LevelLose, new Dictionary<OfferId, float>()
                }
            }
        },
        {
            Campaign.CampaignThree,
            new Dictionary<OfferEvent, Dictionary<OfferId, float>>()
            {
                { OfferEvent.GameStart, new Dictionary<OfferId, float>() },
                {
                    OfferEvent.LevelLose, new Dictionary<OfferId, float>()
                }
            }
        },
        {
            Campaign.CampaignFour,
            new Dictionary<OfferEvent, Dictionary<OfferId, float>>()
            {
                { OfferEvent.GameStart, new Dictionary<OfferId, float>() },
                {
                    OfferEvent.LevelLose, new Dictionary<OfferId, float>()
                }
            }
        }
    };

    public static int OfferMaskCount = 1;

    private static Dictionary<OfferId, Offer> OffersDict;

    /// <summary>
    /// A second Offer with an Id already present makes Dictionary.Add throw, and the type
    /// initializer fails.
    /// </summary>
    static OfferSetup()
    {
        OffersDict = new Dictionary<OfferId, Offer>();
        foreach ( var t in Offers )
        {
            OffersDict.Add(t.Id, t);
        }
    }

    public static Offer GetOffer(OfferEvent currentEvent)
    {
        var player = Session.LoadSave();
        if ( player == null || player.CurrentCampaign == Campaign.None )
        {
            return null;
        }
        float sum;
        var allowed = GetAllowedOffers(currentEvent, Session.Save, out sum);
        if ( allowed == null )
        {
            return null;
        }
        // An empty result starts a new round: after the reset below the list is rebuilt, so offers
        // repeat once all have been shown. Offers that fail Fit stay excluded, and if nothing
        // remains the loop finds no entry and null is returned.
        if ( allowed.Count == 0 )
        {
            //сбрасываем все показы в данном событии
            foreach ( var o in Events[player.CurrentCampaign][currentEvent] )
            {
                player.CancelShowOffer(currentEvent, o.Key);
            }
            allowed = GetAllowedOffers(currentEvent, Session.Save, out sum);
        }
        // Weighted draw: weights are subtracted in enumeration order until the value drops below
        // zero. With Gold 1 and Boiler 1, sum is 2. A draw of 1.3 leaves 0.3 after Gold and -0.7
        // after Boiler, so Boiler is chosen.
        var random = UnityEngine.Random.Range(0f, sum);
        foreach ( var allow in allowed )
        {
            random -= allow.Value;
            if ( random < 0 )
            {
                // Recorded and persisted before returning, so later calls for this event skip it
                // until the next reset.
                player.SetOfferShown(currentEvent, allow.Key);
                Session.SoftSave();
                return OffersDict[allow.Key];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns null with sum 0 when the campaign or event has no table. Shown or unfit offers are
    /// left out, so an empty dictionary means everything was shown or nothing fits.
    /// </summary>
    private static Dictionary<OfferId, float> GetAllowedOffers(OfferEvent currentEvent, SessionPlayer player, out float sum)
    {
        sum = 0f;
        Dictionary<OfferEvent, Dictionary<OfferId, float>> campaign;
        if ( !Events.TryGetValue(player.CurrentCampaign, out campaign) )
        {
            return null;
        }
        Dictionary<OfferId, float> currList;
        if ( !campaign.TryGetValue(currentEvent, out currList) )
        {
            return null;
        }
        var result = new Dictionary<OfferId, float>();
        foreach ( var offer in Events[player.CurrentCampaign][currentEvent] )
        {
            var offerId = offer.Key;
            var offerObj = OffersDict[offerId];
            if ( player.ShowedOffer(currentEvent, offerObj.Id) || !offerObj.Fit(player) )
            {
                continue;
            }
            sum += offer.Value;
            result.Add(offerId, offer.Value);
        }
        return result;
    }

    public enum OfferKind
    {
        None,
        PremiumAccount,
        Artifact,
        Monster,
        Spell,
        Building,
        Gold
    }

    public class Offer
    {
        public OfferId Id;
        public OfferKind OfferKind;
        public MonsterKind MonsterKind;
        public SpellKind SpellKind;
        public ArtifactKind ArtifactKind;
        public BuildingKind BuildingKind;
        public int Level;
        /// <summary>
        /// An artifact offer applies only if its Level is at least this many levels above every
        /// owned artifact of the same kind.
        /// </summary>
        public int MaxArtifactLevelDelta = 3;
        public GoldPack GoldPack;
        public float Discount = 0.25f;

        internal ArtifactInShop GetArtifactInShop()
        {
            return new ArtifactInShop
            {
                ArtifactKind = ArtifactKind,
                Config = ArtifactsSetup.Artifacts[ArtifactKind],
                Level = Level
            };
        }

        /// <summary>
        /// Spells, monsters and buildings use the unlock checks, PremiumAccount needs no premium
        /// account yet, and Gold always fits. Any other kind, including None, logs an error and
        /// returns false.
        /// </summary>
        public bool Fit(SessionPlayer session)
        {
            switch ( OfferKind )
            {
                case OfferKind.Spell:
                    return session.CanUnlockSpell(SpellKind);
                case OfferKind.Monster:
                    return session.CanUnlockMonster(MonsterKind);
                case OfferKind.Building:
                    return session.CanUnlockBuilding(BuildingKind);
                case OfferKind.PremiumAccount:
                    return !Session.IntegrationService.IsPremiumAccount();
                case OfferKind.Artifact:
                    var fit = true;
                    foreach ( var artifact in session.Artifacts )
                    {
                        // An owned copy at level 2 with delta 3 gives 5, so an offer at level 5 is
                        // rejected and one at level 6 fits.
                        if ( artifact.Value.ArtifactKind == ArtifactKind && artifact.Value.Level + MaxArtifactLevelDelta > Level )
                        {
                            fit = false;
                            break;
                        }
                    }
                    return fit;
                case OfferKind.Gold:
                    return true;
                default:
                    Debug.LogError("Unknown offer " + OfferKind);
                    return false;
            }
        }

        public override string ToString()
        {
            return string.Format("Id: {0}, OfferKind: {1}, MonsterKind: {2}, SpellKind: {3}, ArtifactKind: {4}, BuildingKind: {5}, Level: {6}, MaxArtifactLevelDelta: {7}, GoldPack: {8}", this.Id, this.OfferKind, this.MonsterKind, this.SpellKind, this.ArtifactKind, this.BuildingKind, this.Level, this.MaxArtifactLevelDelta, this.GoldPack);
        }
    }
}

/*
 * Displays one special offer and carries out its purchase. SetOffer stores the offer and, by its
 * kind, fills the icon, level label, price label, header and description; Buy later switches on
 * the same stored kind. Premium and gold offers are bought here and artifacts through the shop
 * item. Unit, spell and building offers only open the matching small popup and close this one.
 * ManualStart fills the two side unit images, and AfterStartAnimation plays the icon sound and
 * particles.
 */
using System;
using UnityEngine;

public class SpecialOfferPopup : IngamePopup
{
  public ParticleSystem iconParticles;
  public AudioClip soundParticles;
  public UILabel PopupHeader;
  public GameObject BuyButton;
  public UILabel BuyButtonLabel;
  public UILabel lvlLabel;
  public UILabel Header;
  public UILabel Descr;
  public UISprite ArtifactIcon;
  public UISprite Durability;

  public UITexture leftUnit;
  public UITexture rightUnit;

  /// <summary>
  /// The kind fields are set by the matching Set methods and read by the Buy handlers, so SetOffer
  /// must run before Buy.
  /// </summary>
  MonsterKind monsterKind;
  SpellKind spellKind;
  BuildingKind buildingKind;
  internal Action onRepairSuccess;
  OfferSetup.Offer offer;
  ArtifactInShop artifactInShop;

  /// <summary>
  /// Dispatches on the stored offer. None does nothing. Premium starts a store purchase and closes.
  /// An artifact closes the popup only when conversion returns a result, otherwise the popup stays
  /// open.
  /// </summary>
  public void Buy()
  {
    Debug.Log("Buy:" + offer);
    switch (offer.OfferKind)
    {
      case OfferSetup.OfferKind.None:
        break;
      case OfferSetup.OfferKind.PremiumAccount:
        Session.IntegrationService.PaymentService.Purchase(ItemType.premium_account);
        Close();
        break;

      case OfferSetup.OfferKind.Artifact:
        var artifact = artifactInShop.ConvertToArtifact(currentPlayer, null, null);
        if (artifact != null)
        {
          Session.SoftSave();
          Close();
        }

        break;

      case OfferSetup.OfferKind.Monster:

        BuyUnit();
        break;

      case OfferSetup.OfferKind.Spell:

        BuySpell();
        break;

      case OfferSetup.OfferKind.Building:

        BuyBuilding();
        break;

      case OfferSetup.OfferKind.Gold:

        BuyGold();
        break;
    }
  }

  /// <summary>
  /// A successful ruby-to-gold conversion shows an item popup with the pack's gold from the
  /// exchange table and passes Close as its callback. Failure opens the payment window.
  /// </summary>
  private void BuyGold()
  {
    var goldPack = offer.GoldPack;
    if (Session.IntegrationService.ConvertRubiesToGold(goldPack))
    {
      GuiBase.ShowSmallItemPopup("gold-icon",
        string.Format(Localization.Get("GotGold"), RubySetup.GoldExchangeRatesDict[goldPack].Gold),
        Close);
    }
    else
    {
      GuiBase.OpenPaymentWindow(null);
    }
  }

  /// <summary>
  /// Building, unit and spell offers are not charged here; the small popup opened for the current
  /// player handles the purchase.
  /// </summary>
  private void BuyBuilding()
  {
    GuiBase.ShowSmallBuildingPopup(buildingKind, currentPlayer, null);
    Close();
  }

  private void BuyUnit()
  {
    GuiBase.ShowSmallUnitPopup(monsterKind, currentPlayer, null);
    Close();
  }

  private void BuySpell()
  {
    GuiBase.ShowSmallSpellPopup(spellKind, currentPlayer, null);
    Close();
  }

  /// <summary>
  /// With a monster offer, the player's own kind is shown against the offered kind; otherwise the
  /// second side gets None.
  /// </summary>
  protected override void ManualStart()
  {
    if (offer.MonsterKind != MonsterKind.None)
    {
      var myMonsterKind = Session.GetMyMonsterKind();
      var invitedMonsterKind = offer.MonsterKind;
      VersusImages.SetTextures(leftUnit, rightUnit, ref myMonsterKind, ref invitedMonsterKind, VersusImageKind.Small);
    }
    else
    {
      // Чтобы окошко не просвечивало
      MonsterKind myMonsterKind = Session.GetMyMonsterKind();
      MonsterKind invitedMonsterKind = MonsterKind.None;
      VersusImages.SetTextures(leftUnit, rightUnit, ref myMonsterKind, ref invitedMonsterKind, VersusImageKind.Small);
    }
  }

  internal void SetText(string header, string descr, string icon)
  {
    Header.text = header;
    Descr.text = descr;
  }

  /// <summary>
  /// Shows the artifact's icon, level and description, with its price in gold and an empty
  /// durability bar.
  /// </summary>
  internal void SetArtifact(ArtifactInShop item)
  {
    this.artifactInShop = item;

    ArtifactIcon.spriteName = item.ArtifactKind.ToString();
    ArtifactIcon.MakePixelPerfect();

    item.SetLevelLabel(lvlLabel, lvlLabel.gameObject);

    Durability.fillAmount = 0f;

    BuyButtonLabel.text = string.Format(Localization.Get("SpecialOfferPrice"), item.GetPrice() + " [gold]");
    Header.text = Localization.Get(item.ArtifactKind.ToString());
    Descr.text = item.GetDescription();
  }

  /// <summary>
  /// Looping is turned off after the particles start, so the burst plays once rather than
  /// repeating.
  /// </summary>
  protected override void AfterStartAnimation()
  {
    SdUtils.PlaySound(soundParticles);
    iconParticles.Play();
    iconParticles.loop = false;
  }

  /// <summary>
  /// Level and ruby price are fixed text here, not read from any setup table.
  /// </summary>
  void SetPremium()
  {
    ArtifactIcon.spriteName = "vip-icon-big";
    ArtifactIcon.MakePixelPerfect();
    lvlLabel.text = "1 [level]";
    BuyButtonLabel.text = string.Format(Localization.Get("SpecialOfferPrice"), "100 [ruby]");
    Header.text = Localization.Get("premium_account");
    Descr.text = string.Empty;
    Durability.fillAmount = 0f;

    Durability.enabled = false;
  }

  /// <summary>
  /// Without a player the next level defaults to 1. The shown ruby price is the gold upgrade cost
  /// of that level converted to rubies.
  /// </summary>
  public void SetUnit(MonsterKind kind)
  {
    monsterKind = kind;

    int nextLevel = 1;

    if (currentPlayer != null)
    {
      nextLevel = currentPlayer.GetNextUpgradeLevel(monsterKind);
    }

    int cost = MonstersSetup.GetMonsterUpgradeCost(monsterKind, nextLevel);
    ArtifactIcon.spriteName = SdUtils.GetSpriteName(monsterKind, "icon90");
    ArtifactIcon.MakePixelPerfect();
    lvlLabel.text = nextLevel + " [level]";
    BuyButtonLabel.text = string.Format(
      Localization.Get("SpecialOfferPrice"),
      IntegrationService.GetGoldCostInRubies(cost) + " [ruby]");
    Header.text = Localization.Get(monsterKind.ToString());
    Descr.text = Localization.Get(monsterKind + "Descr");
    Durability.fillAmount = 0f;
    Durability.enabled = false;
  }

  /// <summary>
  /// Same layout as SetUnit, but the gold cost comes from the player rather than from the monster
  /// setup.
  /// </summary>
  public void SetSpell(SpellKind kind)
  {
    spellKind = kind;

    int nextLevel = 1;

    if (currentPlayer != null)
    {
      nextLevel = currentPlayer.GetNextUpgradeLevel(spellKind);
    }

    int cost = currentPlayer.GetNextSpellUpgradeCost(spellKind, nextLevel);
    ArtifactIcon.spriteName = SdUtils.GetSpriteName(spellKind, "86x80", 0);
    ArtifactIcon.MakePixelPerfect();
    lvlLabel.text = nextLevel + " [level]";
    BuyButtonLabel.text = string.Format(
      Localization.Get("SpecialOfferPrice"),
      IntegrationService.GetGoldCostInRubies(cost) + " [ruby]");
    Header.text = Localization.Get(spellKind.ToString());
    Descr.text = Localization.Get(spellKind + "_Desc");
    Durability.fillAmount = 0f;
    Durability.enabled = false;
  }

  /// <summary>
  /// The price is the next level's research unlock cost converted to rubies, and the icon sprite
  /// depends on that level.
  /// </summary>
  public void SetBuilding(BuildingKind kind)
  {
    buildingKind = kind;
    var nextLevel = currentPlayer.GetNextUpgradeLevel(buildingKind);
    var cfg = BuildingsSetup.GetBuildingLevelConfig(buildingKind, nextLevel);
    var cost = cfg.ResearchUnlockCost;
    ArtifactIcon.spriteName = SdUtils.GetSpriteName(buildingKind, "86x80", nextLevel);
    ArtifactIcon.MakePixelPerfect();
    lvlLabel.text = nextLevel + " [level]";
    BuyButtonLabel.text = string.Format(
      Localization.Get("SpecialOfferPrice"),
      IntegrationService.GetGoldCostInRubies(cost) + " [ruby]");
    Header.text = Localization.Get(buildingKind.ToString());
    Descr.text = Localization.Get(buildingKind + "DescriptionMedium");
    Durability.fillAmount = 0f;
    Durability.enabled = false;
  }

  /// <summary>
  /// The level label shows total gold, the header shows gold without the bonus, and the description
  /// shows the bonus. Example: Gold 1200 with bonus 200 gives the header "1000 [gold]".
  /// </summary>
  private void SetGoldPack(GoldPack goldPack)
  {
    var rubies = RubySetup.GoldExchangeRatesDict[goldPack].Ruby;
    var gold = RubySetup.GoldExchangeRatesDict[goldPack].Gold;
    var bonus = RubySetup.GoldExchangeRatesDict[goldPack].GetBonusGold();
    ArtifactIcon.spriteName = "gold-icon";
    ArtifactIcon.MakePixelPerfect();
    lvlLabel.text = gold.ToString();
    BuyButtonLabel.text = string.Format(Localization.Get("SpecialOfferPrice"), rubies + " [ruby]");
    Header.text = gold - bonus + " [gold]";
    Descr.text = "[ff9900]+ BONUS " + bonus + " [gold][-]";
    Durability.fillAmount = 0f;
    Durability.enabled = false;
  }

  /// <summary>
  /// Stores the offer for Buy and ManualStart, then fills the widgets for its kind; None leaves
  /// them unchanged.
  /// </summary>
  public void SetOffer(OfferSetup.Offer offer)
  {
    this.offer = offer;
    switch (offer.OfferKind)
    {
      case OfferSetup.OfferKind.None:
        break;
      case OfferSetup.OfferKind.PremiumAccount:
        SetPremium();
        break;
      case OfferSetup.OfferKind.Artifact:
        SetArtifact(offer.GetArtifactInShop());
        break;
      case OfferSetup.OfferKind.Monster:
        SetUnit(offer.MonsterKind);
        break;
      case OfferSetup.OfferKind.Spell:
        SetSpell(offer.SpellKind);
        break;
      case OfferSetup.OfferKind.Building:
        SetBuilding(offer.BuildingKind);
        break;
      case OfferSetup.OfferKind.Gold:
        SetGoldPack(offer.GoldPack);
        break;
    }
  }
}

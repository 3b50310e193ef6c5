/*
 * Builds ShareObject instances for game events: level-ups, wins, unlocks, upgrades, artifact
 * pickups, bonuses and purchases. Each factory fills a dictionary of placeholder values, mostly
 * localized names and descriptions, and builds an image URL from GetImageFolder plus an event
 * subfolder and a PNG named after an enum value. The dictionary and URL go to the ShareObject
 * constructor, which picks the texts and fills in the values; most factories then set an extra
 * context field on the result. Upgrade factories called with level 0 fall back to the matching
 * unlock factory.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ShareFunctions {
    /// <summary>
    /// Picks the image subfolder from the partner's share image size and the session language. Any
    /// size other than _100x100 uses the 50x50 folder whatever the language. With _100x100, English
    /// and Russian get their own folder and every other language falls back to English, so Russian
    /// gives "wallImages/Russian/" and any other non-English language gives "wallImages/English/".
    /// </summary>
    private static string GetImageFolder() {
        var size = PartnerSetup.CurrentPartnerConfig.ShareImageSize;
        var lang = Session.CurrentLanguage;
		var path = "wallImages50x50/";
		if (size == ShareImageSize._100x100) {
		    switch (lang) {
		        case Language.English:
		        case Language.Russian: {
		            path = "wallImages/" + lang + "/";
		            break;
		        }
		        default: {
		            path = "wallImages/" + Language.English + "/";
		            break;
		        }
		    }
		}
		// Every image URL in this class starts with this fixed base plus the chosen subfolder.
		return "http://content.studio-cdn.example/tower-defense/alien-assault/public/images/" + path;
	}

	public static ShareObject GetShareObjectLevelUp(int level) {
		var arr = new Dictionary<string, string>();
		// LevelUp share texts fill their "$level$" placeholder from this entry.
		arr.Add("level", level.ToString());
		// The image is chosen by the player's current campaign, not by the level, so every
		// level-up in one campaign shares one picture.
		var url = GetImageFolder() + "LevelUp/LevelUp" + Session.GetPlayer().CurrentCampaign + ".png";
        return new ShareObject(ShareActionTypes.LevelUp, url, arr) {currentHeroLevel = level};
	}
	public static ShareObject GetShareObjectWin(int starsCount, DifficultyLevel difficultyLevel) {
		var arr = new Dictionary<string, string>();
		var nextLevel = Session.DetectNextUnlockedOrEndlessLevel();
		if (nextLevel != null) {
			var resLevelName = nextLevel.Name;
			// Localization keys are the level's Name with "Name" or "Descr" appended.
			arr.Add("nextLevelName", Localization.Get(resLevelName + "Name"));
			arr.Add("nextLevelDescr", Localization.Get(resLevelName + "Descr"));
		}
		else {
			// No upcoming level - all levels are already unlocked.
			arr.Add("nextLevelName", string.Empty);
			arr.Add("nextLevelDescr", string.Empty);
		}
		// The level number is taken from the session again further down and stored on the share
		// object as an int.
		arr.Add("levelNumber", Session.GetCurrentLevelIndex().ToString());
		arr.Add("difficultyLevel", Localization.Get(difficultyLevel.ToString()));
		arr.Add("starCount", Utils.Multiply("*", starsCount));
		// When the integration service returns no player info, the localized name of the player's
		// monster kind stands in for the username; the opponent falls back the same way below.
		var myinfo = Session.IntegrationService.GetMyInfo();
		if (myinfo != null) {
			arr.Add("username", myinfo.name);
		}
		else {
			arr.Add("username", Localization.Get(Session.GetMyMonsterKind().ToString()));
		}
		var otherFriend = Session.IntegrationService.GetOpponentInfo();
		if (otherFriend != null) {
			arr.Add("enemy", otherFriend.name);
		}
		else {
			arr.Add("enemy", Localization.Get(Session.GetEnemyMonsterConverted().ToString()));
		}
		var campaign = Session.GetPlayer().CurrentCampaign;
		// An Unknown campaign is replaced by the one matching the player's race, so the image path
		// and texts have a real campaign. A race outside these three cases leaves it Unknown.
		if (campaign == Campaign.Unknown) {
			switch (Session.GetPlayer().Race) {
				case Race.Human:
					campaign = Campaign.HumanCampaign;
					break;
				case Race.Nature:
					campaign = Campaign.NatureCampaign;
					break;
				case Race.Aliens:
					campaign = Campaign.AliensCampaign;
					break;
			}
		}
		// For example, HumanCampaign with 3 stars gives ".../Win/HumanCampaign_3.png", so one
		// image must exist for each campaign and star count.
		var url = GetImageFolder() + "Win/" + campaign + "_" + starsCount + ".png";
		var shareObj = new ShareObject(ShareActionTypes.Win, url, arr);
		shareObj.CurrentLevelIndex =Session.GetCurrentLevelIndex();
		return shareObj;
	}
	public static ShareObject GetShareObjectUnlockMonster(MonsterKind monsterKind) {
		var arr = new Dictionary<string, string>();
		arr.Add("unitName", Localization.Get(monsterKind.ToString()));
		arr.Add("unitDescr", Localization.Get(monsterKind + "Descr"));
		var url = GetImageFolder() + "Monster/" + monsterKind + ".png";
        return new ShareObject(ShareActionTypes.UnlockMonster, url, arr) {monsterKind = monsterKind};
	}
	public static ShareObject GetShareObjectUnlockSpell(SpellKind spellKind) {
		var arr = new Dictionary<string, string>();
		arr.Add("spellName", Localization.Get(spellKind.ToString()));
		arr.Add("spellDescr", Localization.Get(spellKind + "_Desc"));
		var url = GetImageFolder() + "Spell/" + spellKind + ".png";
        return new ShareObject(ShareActionTypes.UnlockSpell, url, arr) {spellKind = spellKind};
	}
	public static ShareObject GetShareObjectUnlockBuilding(BuildingKind buildingKind) {
		var arr = new Dictionary<string, string>();
		arr.Add("buildingName", Localization.Get(buildingKind.ToString()));
		arr.Add("buildingDescr", Localization.Get(buildingKind + "DescriptionSmall"));
		var url = GetImageFolder() + "Building/" + buildingKind + ".png";
        return new ShareObject(ShareActionTypes.UnlockBuilding, url, arr) {buildingKind = buildingKind};
	}
	public static ShareObject GetShareObjectUpgradeMonster(MonsterKind monsterKind, int level) {
		// Level 0 is treated as the first unlock, so the result has UnlockMonster type and texts
		// and carries no unitLevel entry.
		if (level == 0) {
			return GetShareObjectUnlockMonster(monsterKind);
		}
		var arr = new Dictionary<string, string>();
		arr.Add("unitName", Localization.Get(monsterKind.ToString()));
		arr.Add("unitDescr", Localization.Get(monsterKind + "Descr"));
		arr.Add("unitLevel", level.ToString());
		var url = GetImageFolder() + "Monster/" + monsterKind + ".png";
        return new ShareObject(ShareActionTypes.UpgradeMonster, url, arr) {monsterKind = monsterKind};
	}
	public static ShareObject GetShareObjectUpgradeBuilding(BuildingKind buildingKind, int level) {
		if (level == 0) {
			return GetShareObjectUnlockBuilding(buildingKind);
		}
		var arr = new Dictionary<string, string>();
		arr.Add("buildingName", Localization.Get(buildingKind.ToString()));
		arr.Add("buildingDescr", Localization.Get(buildingKind + "DescriptionSmall"));
		arr.Add("buildingLevel", level.ToString());
		var url = GetImageFolder() + "Building/" + buildingKind + ".png";
        return new ShareObject(ShareActionTypes.UpgradeBuilding, url, arr) {buildingKind = buildingKind};
	}
	public static ShareObject GetShareObjectUpgradeSpell(SpellKind spellKind, int level) {
		if (level == 0) {
			return GetShareObjectUnlockSpell(spellKind);
		}
		var arr = new Dictionary<string, string>();
		arr.Add("spellName", Localization.Get(spellKind.ToString()));
		arr.Add("spellDescr", Localization.Get(spellKind + "_Desc"));
		arr.Add("spellLevel", level.ToString());
		var url = GetImageFolder() + "Spell/" + spellKind + ".png";
        return new ShareObject(ShareActionTypes.UpgradeSpell, url, arr) {spellKind = spellKind};
	}
	public static ShareObject GetShareObjectCollectArtifact(Artifact artifact) {
		var arr = new Dictionary<string, string>();
		arr.Add("artifactName", Localization.Get(artifact.ArtifactKind.ToString()));
		arr.Add("artifactDescr", Localization.Get(artifact.ArtifactKind + "Descr"));
		// Unlike the unlock and upgrade factories, the artifact factory keeps the whole Artifact
		// on the share object instead of just its kind.
		arr.Add("artifactLevel", artifact.Level.ToString());
		var url = GetImageFolder() + "Artifact/" + artifact.ArtifactKind + ".png";
        return new ShareObject(ShareActionTypes.CollectArtifact, url, arr) {artifact = artifact};
	}

	public static ShareObject GetShareObjectBonus(BonusResponse bonusResponse) {
		var arr = new Dictionary<string, string>();
		// The default image is named after the reward type; item rewards replace it below with the
		// artifact image named by the bonus name.
		var url = GetImageFolder() + "Bonus/" + bonusResponse.rewardType + ".png";
		// The day is stored one higher, so a response with day 0 shows as "1".
		arr.Add("day", (bonusResponse.day + 1).ToString());
		// Reward types not listed here add no bonusAmount entry, so "$bonusAmount$" in the share
		// name is not substituted and stays as written.
		switch (bonusResponse.rewardType) {
		case RewardType.RUBIES:
		case RewardType.GOLD:
		case RewardType.LIFE:
		case RewardType.STARS:
			// Currency-like rewards show the amount followed by the localized reward type name.
			arr.Add("bonusAmount", bonusResponse.amount + " " + Localization.Get(bonusResponse.rewardType.ToString()));
			break;
		case RewardType.ITEM:
			arr.Add("bonusAmount", Localization.Get(bonusResponse.name));
			url = GetImageFolder() + "Artifact/" + bonusResponse.name + ".png";
			break;
		}
		// The bonus type chooses the share action; a bonus type not listed makes this method
		// return null, so callers must handle a null result.
		switch (bonusResponse.bonusType) {
		case BonusType.PER_DAY_CHAINED:
			return new ShareObject(ShareActionTypes.BonusDaily, url, arr);
		case BonusType.REFERRAL:
			return new ShareObject(ShareActionTypes.BonusReferral, url, arr);
		case BonusType.PER_DAY:
			return new ShareObject(ShareActionTypes.BonusPerDay, url, arr);
		case BonusType.ONE_TIME:
			return new ShareObject(ShareActionTypes.BonusOneTime, url, arr);
		case BonusType.VIP:
			return new ShareObject(ShareActionTypes.BonusVip, url, arr);
		}
		return null;
	}
	public static ShareObject GetShareObjectBuyItem(ItemType itemType) {
		var arr = new Dictionary<string, string>();
		// The price lookup is made for every item type but only read for the rubies count, which
		// premium accounts do not get.
		var itemPrice = PartnerSetup.CurrentPartnerConfig.Prices[itemType];
		// Every item other than premium_account shares the purchase_rubies image.
		var url = ItemType.purchase_rubies.ToString();
		var type = ShareActionTypes.BuyItem;
		if (itemType == ItemType.premium_account) {
			url = ItemType.premium_account.ToString();
			type = ShareActionTypes.BuyVip;
		} else {
			// The rubies shown are base plus bonus, so a price with 100 base and 20 bonus rubies
			// shows "120".
			arr.Add("rubies", (itemPrice.baseRubies + itemPrice.bonusRubies).ToString());
		}
		url = GetImageFolder() + "Items/" + url + ".png";
        return new ShareObject(type, url, arr) {itemType = itemType};
	}
}

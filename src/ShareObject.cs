/*
 * Holds the texts, image and links for one shared game event, and turns them into the query string
 * and URL used to publish it. The constructor reads the player's current campaign, keeps the
 * placeholder dictionary, and fills the title, name, message, image text and button text, each by
 * listing the localized variants for the action and campaign and passing them to GetRandomText,
 * which picks one at random and replaces every $key$ with the dictionary value. The links come
 * from the integration service's partner URL. GetOgJson and GetOgUrl later build the share query
 * from the stored type, item type, image URL, name and message, mapping the action type to an
 * object name through GetOgObject.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public class ShareObject {
	/// <summary>
	/// The public strings are filled once by the constructor and are not recomputed if the
	/// dictionary or campaign changes later.
	/// </summary>
	public string title;
	public string name;
	public string message;
	public string imageHref;
	public string imageUrl;
	public string imageText;
	public string actionHref;
	public string actionText;

	/// <summary>
	/// The factories set these context fields through object initializers; each share object
	/// usually sets only the one that fits its action.
	/// </summary>
	internal Artifact artifact;
	internal MonsterKind monsterKind;
	internal SpellKind spellKind;
	internal BuildingKind buildingKind;
	internal ItemType itemType;
	/// <summary>
	/// Read from the session player in the constructor; when there is no player it keeps the enum's
	/// default value, which then selects the texts for campaigns that match none of the named ones.
	/// </summary>
	internal Campaign currentCampaign;
	internal int CurrentLevelIndex;
	internal int currentHeroLevel;

	public ShareActionTypes type;

	/// <summary>
	/// Same dictionary the texts were filled from, kept so GetArrData can read single values later.
	/// </summary>
	private Dictionary<string, string> arr;
	public ShareObject(ShareActionTypes action, string imageUrl, Dictionary<string, string> arr) {
		SessionPlayer player = Session.GetPlayer();
		if (player != null) {
			currentCampaign = player.CurrentCampaign;
		}
		this.arr = arr;
		// Each image title case adds exactly one variant, so title and imageText below always come
		// out equal even though both are random draws.
		title = GetShareImageTitle(action, currentCampaign, arr);
		name = GetShareName(action, currentCampaign, arr);
		message = GetShareText(action, currentCampaign, arr);
		this.imageUrl = imageUrl;
		imageText = GetShareImageTitle(action, currentCampaign, arr);
		actionText = GetShareButtonText(action, currentCampaign, arr);
		imageHref = Session.IntegrationService.GetPartnerUrl();
		actionHref = Session.IntegrationService.GetPartnerUrl();
		type = action;
	}
	public string GetArrData(string key) {
		// Uses the dictionary indexer, so a key the factory did not add throws
		// KeyNotFoundException; which keys exist depends on the action, for example "level" only
		// for LevelUp.
		return arr[key];
	}
	/// <summary>
	/// Maps each action to a verb: every bonus and LevelUp to "get", artifacts to "collect",
	/// unlocks to "unlock", upgrades to "upgrade", purchases to a product type and Win to
	/// "complete". An action not listed gives null.
	/// </summary>
	internal string GetOgType() {
		switch (type) {
		case ShareActionTypes.BonusDaily:
			return "steamdefense:get";
		case ShareActionTypes.BonusReferral:
			return "steamdefense:get";
		case ShareActionTypes.BonusPerDay:
			return "steamdefense:get";
		case ShareActionTypes.BonusOneTime:
			return "steamdefense:get";
		case ShareActionTypes.BonusVip:
			return "steamdefense:get";
		case ShareActionTypes.CollectArtifact:
			return "steamdefense:collect";
		case ShareActionTypes.UnlockMonster:
			return "steamdefense:unlock";
		case ShareActionTypes.UnlockSpell:
			return "steamdefense:unlock";
		case ShareActionTypes.UnlockBuilding:
			return "steamdefense:unlock";
		case ShareActionTypes.UpgradeMonster:
			return "steamdefense:upgrade";
		case ShareActionTypes.UpgradeSpell:
			return "steamdefense:upgrade";
		case ShareActionTypes.UpgradeBuilding:
			return "steamdefense:upgrade";
		case ShareActionTypes.BuyItem:
			return "og:product";
		case ShareActionTypes.BuyVip:
			return "og:product";
		case ShareActionTypes.LevelUp:
			return "steamdefense:get";
		case ShareActionTypes.Win:
			return "steamdefense:complete";
		}
		return null;
	}
	/// <summary>
	/// The share name is mostly one placeholder, filled from the dictionary, so a Win is named by
	/// its level number and an unlock by the item's localized name; only purchases use localized
	/// text.
	/// </summary>
	private static string GetShareName(ShareActionTypes action, Campaign campaign, Dictionary<string, string> jsonVar) {
		List<string> arr = new List<string>();
		switch (action) {
		case ShareActionTypes.BuyVip:
			arr.Add(Localization.Get("share_premium_account"));
			break;
		case ShareActionTypes.BuyItem:
			arr.Add(Localization.Get("share_purchase_rubies"));
			break;
		case ShareActionTypes.BonusDaily:
			arr.Add("$bonusAmount$");
			break;
		case ShareActionTypes.BonusReferral:
			arr.Add("$bonusAmount$");
			break;
		case ShareActionTypes.BonusPerDay:
			arr.Add("$bonusAmount$");
			break;
		case ShareActionTypes.BonusOneTime:
			arr.Add("$bonusAmount$");
			break;
		case ShareActionTypes.BonusVip:
			arr.Add("$bonusAmount$");
			break;
		case ShareActionTypes.LevelUp:
			arr.Add("$level$");
			break;
		case ShareActionTypes.Win:
			arr.Add("$levelNumber$");
			break;
		case ShareActionTypes.CollectArtifact:
			arr.Add("$artifactName$");
			break;
		case ShareActionTypes.UnlockSpell:
			arr.Add("$spellName$");
			break;
		case ShareActionTypes.UnlockMonster:
			arr.Add("$unitName$");
			break;
		case ShareActionTypes.UnlockBuilding:
			arr.Add("$buildingName$");
			break;
		case ShareActionTypes.UpgradeMonster:
			arr.Add("$unitName$");
			break;
		case ShareActionTypes.UpgradeSpell:
			arr.Add("$spellName$");
			break;
		case ShareActionTypes.UpgradeBuilding:
			arr.Add("$buildingName$");
			break;
		}
		return GetRandomText(arr, jsonVar, action);
	}
	/// <summary>
	/// The message has several variants for unlocks, level-ups and wins, so GetRandomText can vary
	/// it between shares; some campaigns add extra variants, such as Nature for monster unlocks and
	/// Human for level-ups.
	/// </summary>
	private static string GetShareText(ShareActionTypes action, Campaign campaign, Dictionary<string, string> jsonVar) {
		List<string> arr = new List<string>();
		switch (action) {
		case ShareActionTypes.BuyVip:
			arr.Add(Localization.Get("share_premium_account"));
			break;
		case ShareActionTypes.BuyItem:
			arr.Add(Localization.Get("share_purchase_rubies"));
			break;
		case ShareActionTypes.BonusDaily:
			arr.Add(Localization.Get("shareBonusTypePER_DAY_CHAINED"));
			break;
		case ShareActionTypes.BonusReferral:
			arr.Add(Localization.Get("shareBonusTypeREFERRAL"));
			break;
		case ShareActionTypes.BonusPerDay:
			arr.Add(Localization.Get("shareBonusTypePER_DAY"));
			break;
		case ShareActionTypes.BonusOneTime:
			arr.Add(Localization.Get("shareBonusTypeONE_TIME"));
			break;
		case ShareActionTypes.BonusVip:
			arr.Add(Localization.Get("shareBonusTypeVIP"));
			break;
		case ShareActionTypes.CollectArtifact:
			arr.Add(Localization.Get("shareCollectArtifact01"));
			arr.Add(Localization.Get("shareCollectArtifact02"));
			arr.Add(Localization.Get("shareCollectArtifact03"));
			arr.Add(Localization.Get("shareCollectArtifact04"));
			break;
		case ShareActionTypes.UnlockSpell:
			arr.Add(Localization.Get("shareUnlockSpell01"));
			arr.Add(Localization.Get("shareUnlockSpell02"));
			arr.Add(Localization.Get("shareUnlockSpell03"));
			arr.Add(Localization.Get("shareUnlockSpell04"));
			break;
		case ShareActionTypes.UnlockMonster:
			arr.Add(Localization.Get("shareUnlockMonster01"));
			arr.Add(Localization.Get("shareUnlockMonster02"));
			arr.Add(Localization.Get("shareUnlockMonster03"));
			arr.Add(Localization.Get("shareUnlockMonster04"));
			arr.Add(Localization.Get("shareUnlockMonster05"));
			if (campaign == Campaign.NatureCampaign) {
				arr.Add(Localization.Get("shareUnlockMonsterNature01"));
			}
			break;
		case ShareActionTypes.UnlockBuilding:
			arr.Add(Localization.Get("shareUnlockBuilding01"));
			arr.Add(Localization.Get("shareUnlockBuilding02"));
			arr.Add(Localization.Get("shareUnlockBuilding03"));
			arr.Add(Localization.Get("shareUnlockBuilding04"));
			break;
		case ShareActionTypes.UpgradeMonster:
			arr.Add(Localization.Get("shareUpgradeMonster01"));
			break;
		case ShareActionTypes.UpgradeSpell:
			arr.Add(Localization.Get("shareUpgradeSpell01"));
			break;
		case ShareActionTypes.UpgradeBuilding:
			arr.Add(Localization.Get("shareUpgradeBuilding01"));
			break;
		case ShareActionTypes.LevelUp:
			arr.Add(Localization.Get("shareLevelUp01"));
			arr.Add(Localization.Get("shareLevelUp02"));
			arr.Add(Localization.Get("shareLevelUp03"));
			if (campaign == Campaign.HumanCampaign) {
				arr.Add(Localization.Get("shareLevelUpHuman01"));
				arr.Add(Localization.Get("shareLevelUpHuman02"));
			}
			break;
		case ShareActionTypes.Win:
			if (campaign == Campaign.HumanCampaign) {
				arr.Add(Localization.Get("shareWinHuman01"));
				arr.Add(Localization.Get("shareWinHuman02"));
				arr.Add(Localization.Get("shareWinHuman03"));
				arr.Add(Localization.Get("shareWinHuman04"));
			} else if (campaign == Campaign.NatureCampaign) {
				arr.Add(Localization.Get("shareWinNature01"));
				arr.Add(Localization.Get("shareWinNature02"));
				arr.Add(Localization.Get("shareWinNature03"));
			} else {
				arr.Add(Localization.Get("shareWinNetwork01"));
				arr.Add(Localization.Get("shareWinNetwork02"));
				arr.Add(Localization.Get("shareWinNetwork03"));
			}
			break;
		}
		return GetRandomText(arr, jsonVar, action);
	}
	private static string GetShareImageTitle(ShareActionTypes action, Campaign campaign, Dictionary<string, string> jsonVar) {
		List<string> arr = new List<string>();
		switch (action) {
		case ShareActionTypes.BuyVip:
			arr.Add(Localization.Get("share_premium_account"));
			break;
		case ShareActionTypes.BuyItem:
			arr.Add(Localization.Get("share_purchase_rubies"));
			break;
		case ShareActionTypes.BonusDaily:
		case ShareActionTypes.BonusReferral:
		case ShareActionTypes.BonusPerDay:
		case ShareActionTypes.BonusOneTime:
		case ShareActionTypes.BonusVip:
			arr.Add(Localization.Get("shareTitleBonus"));
			break;
		case ShareActionTypes.CollectArtifact:
			arr.Add(Localization.Get("shareTitleCollectArtifact01"));
			break;
		case ShareActionTypes.UnlockMonster:
			arr.Add(Localization.Get("shareTitleUnlockMonster01"));
			break;
		case ShareActionTypes.UnlockSpell:
			arr.Add(Localization.Get("shareTitleUnlockSpell01"));
			break;
		case ShareActionTypes.UnlockBuilding:
			arr.Add(Localization.Get("shareTitleUnlockBuilding01"));
			break;
		case ShareActionTypes.UpgradeMonster:
			arr.Add(Localization.Get("shareTitleUpgradeMonster01"));
			break;
		case ShareActionTypes.UpgradeSpell:
			arr.Add(Localization.Get("shareTitleUpgradeSpell01"));
			break;
		case ShareActionTypes.UpgradeBuilding:
			arr.Add(Localization.Get("shareTitleUpgradeBuilding01"));
			break;
		case ShareActionTypes.LevelUp:
			arr.Add(Localization.Get("shareTitleLevelUp01"));
			break;
		case ShareActionTypes.Win:
			if (campaign == Campaign.HumanCampaign) {
				arr.Add(Localization.Get("shareTitleWinHuman01"));
			}
			else {
				arr.Add(Localization.Get("shareTitleWinNature01"));
			}
			break;
		}
		return GetRandomText(arr, jsonVar, action);
	}
	private static string GetShareButtonText(ShareActionTypes action, Campaign campaign, Dictionary<string, string> jsonVar) {
		List<string> arr = new List<string>();
		switch (action) {
		case ShareActionTypes.BuyVip:
			arr.Add(Localization.Get("share_premium_account"));
			break;
		case ShareActionTypes.BuyItem:
			arr.Add(Localization.Get("share_purchase_rubies"));
			break;
		case ShareActionTypes.BonusDaily:
		case ShareActionTypes.BonusReferral:
		case ShareActionTypes.BonusPerDay:
		case ShareActionTypes.BonusOneTime:
		case ShareActionTypes.BonusVip:
			arr.Add(Localization.Get("shareButtonBonus"));
			break;
		case ShareActionTypes.CollectArtifact:
			arr.Add(Localization.Get("shareButtonCollectArtifact01"));
			break;
		case ShareActionTypes.UnlockMonster:
			arr.Add(Localization.Get("shareButtonUnlockMonster01"));
			break;
		case ShareActionTypes.UnlockSpell:
			arr.Add(Localization.Get("shareButtonUnlockSpell01"));
			break;
		case ShareActionTypes.UnlockBuilding:
			arr.Add(Localization.Get("shareButtonUnlockBuilding01"));
			break;
		case ShareActionTypes.UpgradeMonster:
			arr.Add(Localization.Get("shareButtonUpgradeMonster01"));
			break;
		case ShareActionTypes.UpgradeSpell:
			arr.Add(Localization.Get("shareButtonUpgradeSpell01"));
			break;
		case ShareActionTypes.UpgradeBuilding:
			arr.Add(Localization.Get("shareButtonUpgradeBuilding01"));
			break;
		case ShareActionTypes.LevelUp:
			arr.Add(Localization.Get("shareButtonLevelUp01"));
			break;
		case ShareActionTypes.Win:
			if (campaign == Campaign.HumanCampaign) {
				arr.Add(Localization.Get("shareButtonWinHuman01"));
			}
			else {
				arr.Add(Localization.Get("shareButtonWinNature01"));
			}
			break;
		}
		return GetRandomText(arr, jsonVar, action);
	}
	private static string GetRandomText(List<string> arr, Dictionary<string, string> jsonVar, ShareActionTypes action) {
		string result = string.Empty;
		if (arr.Count > 0) {
			// The int overload of Random.Range excludes its upper bound, so every index from 0 to
			// Count-1 can be picked. With four variants, the index is 0 to 3.
			result = arr[UnityEngine.Random.Range(0, arr.Count)];
			// Each dictionary key is wrapped in dollar signs and replaced, so with "level" set to
			// "7", "$level$" becomes "7". Placeholders with no matching key stay as written.
			foreach (KeyValuePair<string, string> textSubstitution in jsonVar) {
				result = result.Replace('$' + textSubstitution.Key + '$', textSubstitution.Value);
			}
		}
		else {
			// An action with no variants gives an empty string and a logged warning instead of an
			// exception.
			Debug.LogWarning("Share text not found for action:" + action);
		}
		return result;
	}

	public string GetOgJson() {
		var jsonSb = new StringBuilder(512);
		// The object name from GetOgObject is appended to the type prefix; a type not mapped there
		// appends nothing after the colon.
		jsonSb.Append("?type=steamdefense:" + GetOgObject());
		// Only purchases carry a price, a currency and, further down, an item parameter.
		if (type == ShareActionTypes.BuyVip || type == ShareActionTypes.BuyItem) {
			var priceFloat = Session.IntegrationService.GetItemPriceFloat(itemType);
			// The float goes in with the invariant culture's ToString, so the decimal separator
			// is always a point.
			jsonSb.Append("&price=" + priceFloat.ToString(CultureInfo.InvariantCulture));
			jsonSb.Append("&currency=USD");
		}
		jsonSb.Append("&image=" + WWW.EscapeURL(imageUrl));
		// Newlines become " \r\n" before URL escaping, so line breaks in the name and message are
		// kept in the query as escaped carriage return and line feed pairs.
		jsonSb.Append("&title=" + WWW.EscapeURL(name.Replace("\n", " \r\n")));
		jsonSb.Append("&message=" + WWW.EscapeURL(message.Replace("\n", " \r\n")));
		if (type == ShareActionTypes.BuyVip || type == ShareActionTypes.BuyItem) {
			jsonSb.Append("&item=" + itemType);
		}
		var json = jsonSb.ToString();
	    return json;
	}

	public string GetOgUrl() {
		// The query from GetOgJson, which starts with "?", is appended to a fixed base path, and
		// the full URL is logged before it is returned.
		var url = "http://content.studio-cdn.example/tower-defense/alien-assault/fb/" + GetOgJson();
		Debug.Log("Url:" + url);
		return url;
	}

	/// <summary>
	/// Several actions share one object name: all bonus types give "bonus", unlocks and upgrades of
	/// the same kind share "troop", "weapon" or "building", and a type not listed gives null.
	/// </summary>
	public string GetOgObject() {
		switch (type) {
		case ShareActionTypes.BonusDaily:
			return "bonus";
		case ShareActionTypes.BonusReferral:
			return "bonus";
		case ShareActionTypes.BonusPerDay:
			return "bonus";
		case ShareActionTypes.BonusOneTime:
			return "bonus";
		case ShareActionTypes.BonusVip:
			return "bonus";
		case ShareActionTypes.CollectArtifact:
			return "artifact";
		case ShareActionTypes.UnlockMonster:
			return "troop";
		case ShareActionTypes.UnlockSpell:
			return "weapon";
		case ShareActionTypes.UnlockBuilding:
			return "building";
		case ShareActionTypes.UpgradeMonster:
			return "troop";
		case ShareActionTypes.UpgradeSpell:
			return "weapon";
		case ShareActionTypes.UpgradeBuilding:
			return "building";
		case ShareActionTypes.BuyItem:
			return "rubies";
		case ShareActionTypes.BuyVip:
			return "premium_account";
		case ShareActionTypes.LevelUp:
			return "level_up";
		case ShareActionTypes.Win:
			return "level";
		}
		return null;
	}
}

/*
 * Fills an in-game popup about one item. The caller first calls SetArtifact, SetUnit, SetSpell or
 * SetBuilding, which set the item's icon and label and, for units and spells, store a share
 * action. It then calls SetText, which draws the header, description and type icon and adds the
 * buttons. SetText must come last, because its buttons depend on the stored artifact and share
 * action. The four-argument SetText never shows Repair, and shows Share only when a share action
 * was stored.
 */
using System;

/// <summary>
/// A message about an item: an unlocked or upgraded unit, spell or building (with Share when the
/// network allows it), or an artifact that is fully repaired, at max level or needs repair
/// (with Repair).
/// </summary>
public class ArtifactPopup : IngamePopup
{
	public enum PopupType
	{
		ArtifactFullyRepaired,
		ArtifactSharpenMaxLevel,
		ArtifactSharpenRepair,
		MonsterUnlock,
		MonsterUpgrade,
		SpellUnlock,
		SpellUpgrade,
		BuildingUnlock,
		BuildingUpgrade,
	}

	public Action onRepairSuccess;

	private Artifact artifact;
	private Action share;

	public void SetArtifact(Artifact newArtifact)
	{
		artifact = newArtifact;
		if (artifact != null)
			SetLabel("Item", artifact.GetDescription());
	}

	public void SetUnit(MonsterKind monsterKind, int level)
	{
		SetItem(SdUtils.GetSpriteName(monsterKind, "icon90"), monsterKind.ToString(), level);
		// The action keeps kind and level: a level above 1 shares an upgrade (level 3 shares the
		// upgrade to 3), while level 1 or below shares an unlock.
		share = () => {
			if (level > 1)
				Session.IntegrationService.ShareUpgrade(monsterKind, level, false);
			else
				Session.IntegrationService.ShareUnlock(monsterKind, false);
		};
	}

	public void SetSpell(SpellKind spellKind, int level)
	{
		SetItem(SdUtils.GetSpriteName(spellKind, "86x80", 0), spellKind.ToString(), level);
		share = () => {
			if (level > 1)
				Session.IntegrationService.ShareUpgrade(spellKind, level);
			else
				Session.IntegrationService.ShareUnlock(spellKind);
		};
	}

	/// <summary>
	/// No share action is stored here, so the short SetText gives buildings no Share button; their
	/// sprite varies with level, while spells always use frame 0.
	/// </summary>
	public void SetBuilding(BuildingKind buildingKind, int level)
	{
		SetItem(SdUtils.GetSpriteName(buildingKind, "86x80", level), buildingKind.ToString(), level);
	}

	private void SetItem(string sprite, string kind, int level)
	{
		GuiWidgets.Sprite(transform, "Icon", sprite);
		SetLabel("Item", Localization.Get(kind) + " " + level);
	}

	public void SetText(PopupType popupType, string header, string descr, string iconName)
	{
		SetText(popupType, header, descr, iconName, false, share != null);
	}

	public void SetText(PopupType popupType, string header, string descr, string iconName, bool showRepair, bool showShare)
	{
		SetLabel("Header", header);
		SetLabel("Description", descr);
		GuiWidgets.Sprite(transform, "TypeIcon", iconName);
		// Without an artifact from SetArtifact, showRepair has no effect.
		if (showRepair && artifact != null)
			SetButton("Repair", Localization.Get("Repair"), () => {
				// This popup closes before the repair popup opens; onRepairSuccess is read when
				// the button is clicked, not when it is set.
				Close();
				GuiBase.OpenRepairPopup(artifact, null, onRepairSuccess);
			});
		// Share also needs an integration service that exists and currently allows sharing.
		if (showShare && share != null && Session.IntegrationServiceExists() && Session.IntegrationService.CanShare())
			SetButton("Share", Localization.Get("Share"), () => {
				share();
				Close();
			});
	}
}

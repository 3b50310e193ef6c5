/*
 * Builds one text for the Items label after the start animation: buildings, then spells, then
 * units, then artifacts, one line each, skipping any list left null. SetType sets the header from
 * a localization key made of "NewItems" plus the event type's name.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Lists what became available (buildings, spells, units with their levels, and artifacts),
/// under a header that depends on why it opened.
/// </summary>
public class NewItemsPopup : IngamePopup
{
	internal Dictionary<BuildingKind, int> buildingList;
	internal Dictionary<SpellKind, int> spellList;
	internal Dictionary<MonsterKind, int> unitList;
	internal List<Artifact> artifactList;

	public void SetType(PopupEventType popupEventType)
	{
		SetLabel("Header", Localization.Get("NewItems" + popupEventType));
	}

	protected override void AfterStartAnimation()
	{
		StringBuilder text = new StringBuilder();
		// Each dictionary entry prints its localized kind name, a space and its number, so a value
		// of 3 ends the line with " 3".
		if (buildingList != null)
			foreach (KeyValuePair<BuildingKind, int> item in buildingList)
				text.AppendLine(Localization.Get(item.Key.ToString()) + " " + item.Value);
		if (spellList != null)
			foreach (KeyValuePair<SpellKind, int> item in spellList)
				text.AppendLine(Localization.Get(item.Key.ToString()) + " " + item.Value);
		if (unitList != null)
			foreach (KeyValuePair<MonsterKind, int> item in unitList)
				text.AppendLine(Localization.Get(item.Key.ToString()) + " " + item.Value);
		if (artifactList != null)
			foreach (Artifact artifact in artifactList)
				text.AppendLine(artifact.GetDescription());
		SetLabel("Items", text.ToString());
	}
}

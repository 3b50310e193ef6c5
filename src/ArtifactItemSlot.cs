using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An inventory or equipment slot showing one artifact; a click opens the artifact's menu.
/// </summary>
public class ArtifactItemSlot : MonoBehaviour
{
	internal static readonly List<ArtifactItemSlot> slots = new List<ArtifactItemSlot>();

	internal Artifact artifact;

	private void Awake()
	{
		slots.Add(this);
		if (GetComponent<BoxCollider>() == null)
			gameObject.AddComponent<BoxCollider>().size = new Vector3(80, 80, 1);
		UIEventListener.Get(gameObject).onClick = clicked => GuiBase.ShowArtifactMenuPopup(artifact);
	}

	private void OnDestroy()
	{
		slots.Remove(this);
	}

	internal void SetArtifact(Artifact newArtifact)
	{
		artifact = newArtifact;
		Refresh();
	}

	/// <summary>
	/// An empty slot hides its icon and level; a broken artifact is drawn red.
	/// </summary>
	internal void Refresh()
	{
		UISprite icon = GuiWidgets.Child<UISprite>(transform, "Icon");
		UILabel level = GuiWidgets.Child<UILabel>(transform, "Level");
		NGUITools.SetActive(icon.gameObject, artifact != null);
		if (artifact == null)
		{
			NGUITools.SetActive(level.gameObject, false);
			return;
		}
		icon.spriteName = artifact.ArtifactKind.ToString();
		icon.color = artifact.Durability > 0 ? Color.white : Color.red;
		artifact.SetLevelLabel(level, level.gameObject);
	}

	/// <summary>
	/// Redraws every slot. No artifact follows the cursor in this build, so there is nothing to clear.
	/// </summary>
	public static void UpdateCursor(bool clear)
	{
		foreach (ArtifactItemSlot slot in slots)
			slot.Refresh();
	}
}

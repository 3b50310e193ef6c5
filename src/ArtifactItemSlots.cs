/// <summary>
/// Keeps the artifact slots on screen in step with the artifacts.
/// </summary>
public static class ArtifactItemSlots
{
	/// <summary>
	/// Empties every slot that shows the artifact.
	/// </summary>
	public static void DestroyArtifact(Artifact artifact)
	{
		foreach (ArtifactItemSlot slot in ArtifactItemSlot.slots)
			if (slot.artifact == artifact)
				slot.SetArtifact(null);
	}

	/// <summary>
	/// Redraws the slots of an artifact whose state changed; one the player does not own any more
	/// leaves its slots.
	/// </summary>
	public static void UpdateArtifactNewItemKind(Artifact artifact)
	{
		foreach (ArtifactItemSlot slot in ArtifactItemSlot.slots)
			if (slot.artifact == artifact)
				slot.SetArtifact(artifact.IsOwnedBy(Session.GetPlayer()) ? artifact : null);
	}
}

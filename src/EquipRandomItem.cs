using UnityEngine;

/// <summary>
/// Cheat: gives the session player one artifact of every kind at a random level.
/// </summary>
public static class EquipRandomItem
{
	public static void GenerateAllArtifacts()
	{
		SessionPlayer player = Session.sessionPlayer;
		if (player == null)
		{
			Debug.LogWarning("No session player to give artifacts to");
			return;
		}
		foreach (var kvp in ArtifactsSetup.Artifacts)
		{
			Artifact artifact = player.CreateArtifact(kvp.Key, Random.Range(1, kvp.Value.MaxArtifactLevel + 1));
			player.CollectArtifactRaw(artifact, true);
			Debug.Log("Generated " + artifact);
		}
	}
}

/// <summary>
/// How the player came by an artifact (SessionPlayer.CollectArtifact).
/// </summary>
public enum ArtifactCollectType
{
	Bought,
}

/// <summary>
/// Where an artifact works; an artifact whose slot is None is never working (Artifact.IsWorking).
/// </summary>
public enum ArtifactSlot
{
	None,
}

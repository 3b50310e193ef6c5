/// <summary>
/// Kinds of artifacts; each needs an entry in ArtifactsSetup.Artifacts.
/// </summary>
public enum ArtifactKind
{
	// Doubles the rubies the player buys (DefaultPurchaseCallback).
	UltimateRuby,
}

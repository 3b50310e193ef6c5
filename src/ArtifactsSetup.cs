using System.Collections.Generic;

/// <summary>
/// The config of every artifact kind.
/// </summary>
public static class ArtifactsSetup
{
	public static Dictionary<ArtifactKind, ArtifactsConfig> Artifacts = new Dictionary<ArtifactKind, ArtifactsConfig>
	{
		{
			ArtifactKind.UltimateRuby, new ArtifactsConfig
			{
				// Works by being owned (SessionPlayer.HasArtifact), not from a slot; it is never
				// dropped in a level.
				Race = Race.None,
				Slot = ArtifactSlot.None,
				CanSell = false,
				MaxArtifactLevel = 1,
				BuyPriceGold = new lfloat(100000),
			}
		},
	};
}

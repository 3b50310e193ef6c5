using System.Collections.Generic;

/// <summary>
/// Chance per kill that an artifact drops, by level index; GameLogic.TryDropArtifacts rolls each
/// entry on its own.
/// </summary>
public class ArtifactsDropConfig : Dictionary<ArtifactKind, lfloat>
{
}

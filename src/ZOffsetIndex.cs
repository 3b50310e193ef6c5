/// <summary>
/// Hands out depth offsets for a player's units so that sprites sharing a depth range do not
/// fight: successive offsets follow the golden-ratio sequence, which keeps them evenly spread over
/// any range.
/// </summary>
public class ZOffsetIndex
{
	const float GoldenRatioFraction = 0.618034f;
	int counter;

	public float GetBestOffset(float from, float to)
	{
		float share = (counter * GoldenRatioFraction) % 1f;
		counter++;
		return from + (to - from) * share;
	}
}

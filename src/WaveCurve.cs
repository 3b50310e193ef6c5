/// <summary>
/// Adds Count monsters to each group From..To (inclusive, counted from 1) of its gate, at
/// LevelAdd levels above the gate's, Spacing tenths of a second apart.
/// </summary>
public class WaveCurve
{
	public int From;
	public int To;
	public int LevelAdd;
	public int Count;
	public int Spacing;

	public WaveCurve(int from, int to, int levelAdd, int count, int spacing)
	{
		From = from;
		To = to;
		LevelAdd = levelAdd;
		Count = count;
		Spacing = spacing;
	}

	public bool Covers(int group)
	{
		return From <= group && group <= To;
	}
}

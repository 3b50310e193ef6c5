/// <summary>
/// Protected int: the game keeps levels and prices in it. It converts to and from int both ways,
/// so it is used wherever an int is.
/// </summary>
public struct pint
{
	private int value;

	public pint(int value)
	{
		this.value = value;
	}

	public int GetValue()
	{
		return value;
	}

	public static implicit operator pint(int value)
	{
		return new pint(value);
	}

	public static implicit operator int(pint p)
	{
		return p.value;
	}

	public override string ToString()
	{
		return value.ToString();
	}
}

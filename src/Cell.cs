/*
 * Holds grid data: a cell is a set of attackables that ignores duplicates, and a position compares
 * equal by its x and y.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Cell : HashSet<Attackable>
{
	public Cell() : base()
	{
	}
}

[System.Serializable]
public struct CellPosition
{
    public int x;
    public int y;
    public bool Equals(CellPosition other)
    {
        return x == other.x && y == other.y;
    }
}

public class CellInfo
{
    public CellPosition position;
    public int player;
}

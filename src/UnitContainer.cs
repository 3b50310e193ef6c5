using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// All living attackables on the map. Lookups return copies, so callers may kill or spawn units
/// while going through them.
/// </summary>
public class UnitContainer
{
	readonly List<Attackable> units = new List<Attackable>();

	internal void Add(Attackable attackable)
	{
		if (!units.Contains(attackable)) {
			units.Add(attackable);
		}
	}

	internal void Remove(Attackable attackable)
	{
		units.Remove(attackable);
	}

	public IEnumerable<Attackable> GetAllUnits()
	{
		return FindAlive(unit => true);
	}

	public IEnumerable<Attackable> GetAllUnitsForPlayer(PlayerClass player)
	{
		return FindAlive(unit => unit.player == player);
	}

	/// <summary>
	/// Units of that player whose body (half width) reaches within range of center.
	/// </summary>
	public IEnumerable<Attackable> GetAttackablesInRange(Player player, Vector3 center, float range)
	{
		return FindAlive(unit => unit.player != null && unit.player.player == player && InRange(unit, center, range));
	}

	public IEnumerable<Attackable> GetAttackablesInRange(PlayerClass[] players, Vector3 center, float range)
	{
		if (players == null) return new List<Attackable>();
		return FindAlive(unit => System.Array.IndexOf(players, unit.player) >= 0 && InRange(unit, center, range));
	}

	List<Attackable> FindAlive(System.Predicate<Attackable> match)
	{
		return units.FindAll(unit => Attackable.IsAlive(unit) && match(unit));
	}

	static bool InRange(Attackable unit, Vector3 center, float range)
	{
		float halfWidth = unit.config != null ? unit.config.HalfWidth : 0;
		return Vector3.Distance(unit.Position, center) <= range + halfWidth;
	}
}

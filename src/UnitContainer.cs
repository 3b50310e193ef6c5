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
		var result = new List<Attackable>(units.Count);
		foreach (var unit in units) {
			if (Attackable.IsAlive(unit)) {
				result.Add(unit);
			}
		}
		return result;
	}

	public IEnumerable<Attackable> GetAllUnitsForPlayer(PlayerClass player)
	{
		var result = new List<Attackable>();
		foreach (var unit in units) {
			if (Attackable.IsAlive(unit) && unit.player == player) {
				result.Add(unit);
			}
		}
		return result;
	}

	/// <summary>
	/// Units of that player whose body (half width) reaches within range of center.
	/// </summary>
	public IEnumerable<Attackable> GetAttackablesInRange(Player player, Vector3 center, float range)
	{
		var result = new List<Attackable>();
		foreach (var unit in units) {
			if (Attackable.IsAlive(unit) && unit.player != null && unit.player.player == player && InRange(unit, center, range)) {
				result.Add(unit);
			}
		}
		return result;
	}

	public IEnumerable<Attackable> GetAttackablesInRange(PlayerClass[] players, Vector3 center, float range)
	{
		var result = new List<Attackable>();
		if (players == null) return result;
		foreach (var unit in units) {
			if (Attackable.IsAlive(unit) && System.Array.IndexOf(players, unit.player) >= 0 && InRange(unit, center, range)) {
				result.Add(unit);
			}
		}
		return result;
	}

	static bool InRange(Attackable unit, Vector3 center, float range)
	{
		float halfWidth = unit.config != null ? unit.config.HalfWidth : 0;
		return Vector3.Distance(unit.Position, center) <= range + halfWidth;
	}
}

using System.Collections.Generic;

/// <summary>
/// Damage multiplier (or addition) per unit category, e.g. { UnitCategory.Armored, 2 }.
/// </summary>
public class DamageBonus : Dictionary<UnitCategory, float>
{
	/// <summary>
	/// Value of the first entry whose categories the unit has all of; defaultValue when none fits.
	/// </summary>
	public float GetBonus(UnitCategory category, float defaultValue)
	{
		foreach (var bonus in this) {
			if (bonus.Key != UnitCategory.None && (category & bonus.Key) == bonus.Key) {
				return bonus.Value;
			}
		}
		return defaultValue;
	}
}

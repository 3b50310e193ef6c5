using UnityEngine;

/// <summary>
/// Receives a building's state changes; the GUI gives each local building one (a
/// SmallUpgradeButton). Each member does nothing unless the listener overrides it.
/// </summary>
public abstract class IBuildingStateListener : MonoBehaviour
{
	public virtual void OnBuildingStateChanged(Building.State state)
	{
	}

	public virtual void OnBuildingReady(bool manually)
	{
	}

	public virtual void OnUpgradeStart()
	{
	}

	public virtual void OnUpgradeFinish()
	{
	}

	public virtual void OnDestroyBuilding(bool sold)
	{
	}

	public virtual void OnHit(BuildingKind kind, float damage)
	{
	}

	/// <summary>
	/// Share of the construction or upgrade time still to go, 1 at the start.
	/// </summary>
	public virtual void UpdateCooldownPercent(float fillPercent)
	{
	}

	/// <summary>
	/// Share of hit points lost.
	/// </summary>
	public virtual void UpdateHealthPercent(float fillPercent)
	{
	}
}

/*
 * Resolves the world position from the graph traveler while that component is enabled, and from
 * the transform otherwise. Ownership counts as local in any non-network game. ManualAwake clears
 * the player, health bar and graph traveler links on every call, but fetches the Animator only on
 * its first call. ManualStart re-enables that Animator.
 */
using UnityEngine;

/// <summary>
/// Base class for things that should have player ownership, health, position, etc
/// </summary>
public abstract class LivingCreature : Script
{
    internal PlayerClass
        player;
    internal HealthBar
        healthBar;
    internal GraphTraveler
        graphTraveler;
    internal Animator
        animator;

    public abstract bool IsNetworkOwner { get; set; }
    public bool IsOwner
    {
        // Outside network games every creature counts as owned; in network games the subclass
        // decides.
        get { return !NetworkLogic.IsNetworkGame() || IsNetworkOwner; }
    }

    const float
        GroupShowSpeed = .2f,
        GroupHideSpeed = .2f;

    internal Vector3 Position
    {
        get
        {
            if (graphTraveler != null && graphTraveler.enabled)
            {
                return graphTraveler.WorldPosition;
            }
            return transform.position;
        }
    }

    public abstract bool IsAlive();
    public abstract bool HasCategory(UnitCategory unitCategory);


    public void OnceAwake()
    {
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Makes OnceAwake run only on the first ManualAwake.
    /// </summary>
    bool onceAwakeCalled;

    public void ManualAwake()
    {
        if (!onceAwakeCalled)
        {
            onceAwakeCalled = true;
            OnceAwake();
        }


        // These links are cleared on every call and must be assigned again after ManualAwake.
        player = null;

        healthBar = null;

        graphTraveler = null;
    }

    public void ManualStart()
    {
        if (animator != null)
        {
            animator.enabled = true;
        }
    }
}

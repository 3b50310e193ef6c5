using System.Collections;
using UnityEngine;

/// <summary>
/// Base for spells aimed at a graph position. Touches move a marker, and the cast runs OnCast at
/// the last aimed position.
/// </summary>
public abstract class AimSpell : Spell
{
    public Transform AimPointPrefab;

    protected Transform aimPoint;

    private Vector3 targetPoint;

    protected Vector3? aimPosition;

    protected GraphPosition graphPosition;

    public override TouchInputKind RequiresTouchInput
    {
        get { return TouchInputKind.GraphPosition; }
    }

    public override bool ProcessGraphTouchInput(GraphPosition position)
    {
        AimAt(position);
        return true;
    }

    //Could be called when spell is not active to manuall stop it and cleanup
    public override bool ActivateWhenCasting()
    {
        Debug.Log("ActivateWhenCasting");
        // Clears the marker, the spell state and the UI's current spell together, so nothing keeps
        // pointing at this spell.
        if (aimPoint != null)
        {
            Destroy(aimPoint.gameObject);
            aimPoint = null;
        }
        StopShooting();
        this.spellState = SpellState.Idle;
        The.ui.uiStatus = UIStatus.Normal;
        The.ui.currentSpell = null;
        return false;
    }

    private void AimAt(GraphPosition position)
    {
        // NOTE: AimAt will be received only by the player attacking.
        this.aimPosition = position.GetRealPosition();
        this.graphPosition = position;

        // Position and graphPosition are stored for every player so OnCast works, but only the
        // local player gets a marker.
        if (player == The.Players.Local) {
            // Draw a temporary target point where the touch happened.
            // The target point and the touch/mouse input are not the same thng.
            if (aimPoint == null) {
                // The marker is created once and then moved, so repeated touches never stack
                // markers.
                aimPoint = Instantiate(AimPointPrefab, aimPosition.Value, Quaternion.identity) as Transform;
            }
            else {
                aimPoint.transform.position = aimPosition.Value;
            }

        }
    }
    #region Inherit unused methods

    public override bool WantsTarget
    {
        get { return false; }
    }

    public override bool RequiresCaster
    {
        get { return false; }
    }

    public override bool CanBeTargeted(Attackable victim)
    {
        return false;
    }

    protected internal override void Effect(Vector3 casterPosition, Vector3 targetPosition, Attackable theTarget)
    {
        Debug.Log("Effect");
    }
    /// <summary>
    /// Is victim look better than defaulttarget
    /// </summary>
    /// <param name="a">Candidate</param>
    /// <param name="b">Victim</param>
    /// <returns>True if candidate is better target.</returns>
    internal override bool IsBetterTarget(Attackable a, Attackable b)
    {
        return false;
    }
    #endregion

    protected override IEnumerator SpellAction(Attackable target)
    {
        // Without an aimed position nothing was aimed and graphPosition may be stale, so the cast is
        // abandoned.
        if (!aimPosition.HasValue) {
            Debug.LogError("Aimpoint is null when calling callTheBomb. Are you X-root?");             
            yield break;
        }

        // For self spell, this means set the target point as the spells vector graphPosition cast point, since that thing is null (?)
        OnCast(graphPosition);

        if (aimPoint != null) {
            Destroy(aimPoint.gameObject);
            aimPoint = null;
        }
        aimPosition = null;

        // Cooldown runs only if OnCast left the spell Casting; an OnCast that sets Idle skips it.
        if (spellState == SpellState.Casting) {
            yield return StartCoroutine(DoCooldown(null));
        }

    }

    // self spell only activates the graphpos cast
    protected abstract void OnCast(GraphPosition graphPosition);

    public override void ToggleCast()
    {
        
    }



}

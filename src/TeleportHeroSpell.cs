/*
 * Moves the player's living hero to the aimed graph position; casting is refused without a living
 * hero, and the cast cancels if the hero died meanwhile.
 */
using UnityEngine;

public class TeleportHeroSpell : AimSpell
{
    public override bool CanCast(bool automatic = false)
    {
        return base.CanCast(automatic) && IsAlive();
    }

    private bool IsAlive()
    {
        return player.Hero != null && player.Hero.IsAlive();
    }


    protected override void OnCast(GraphPosition graphPosition)
    {
        if (IsAlive()) {
            player.Hero.graphTraveler.SetGraphPosition(graphPosition);

        }
        else {
            Cancel();
        }
    }

}

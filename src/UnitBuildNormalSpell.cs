using UnityEngine;

public class UnitBuildNormalSpell : UnitBuildSpell
{
    protected internal override void Effect(Vector3 effectPosition, Vector3 targetPosition, Attackable theTarget)
    {     
        // This is built normally and buy is spon on slots only.

        var monster = player.BuildMonsterRaw(monsterKind);

        // BuildMonsterRaw may return null; the delegate runs only for a built monster.
        if (monster != null) {
             monsterDelegate(monster);
        }
    }
}

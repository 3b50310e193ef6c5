/*
 * Builds a monster of the configured kind and places it at the caster's current graph position.
 * ManualStart copies monsterKindBySpell into monsterKind before calling the base start.
 */
using UnityEngine;

internal class SpawnUnitSpell : UnitBuildSpell
{

    public MonsterKind monsterKindBySpell;

    public override void ManualStart(SpellContainer spellContainer, PlayerClass player, Attackable caster, MobAnimator animator)
    {
        monsterKind = monsterKindBySpell;
        base.ManualStart(spellContainer, player, caster, animator);
    }

    protected internal override void Effect(Vector3 casterPosition, Vector3 targetPosition, Attackable theTarget)
    {
        var monster = player.BuildMonsterRaw(monsterKind);

        if (monster != null) {
            monster.graphTraveler.SetGraphPosition(caster.graphTraveler.graphPosition);
        }
    }

    public override bool CanBeTargeted(Attackable victim)
    {
        return true;
    }
}

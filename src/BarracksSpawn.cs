/*
 * Serves as the barracks' spawn spell: it never takes a target, and each cast plays its effect and
 * sound. Its Effect then creates a monster at the spawn node at the building's level, links its AI
 * to the barracks, adds it to the units list with a grid offset and sends it to the rally point.
 * SetBarracks must come before the first cast, since both paths read the barracks.
 */
using System.Collections;

using UnityEngine;

public class BarracksSpawn : Spell
{
    public MonsterKind MonsterKind = MonsterKind.Hammer;

    private Barracks barracks;

    public override bool WantsTarget => false;

    public override bool RequiresCaster => true;

    public override bool CanBeTargeted(Attackable victim)
    {
        return false;
    }

    protected override IEnumerator SpellAction(Attackable target)
    {
        DoEffectWithAnimation(target, caster != null ? caster.transform.position : Vector3.zero, target != null ? target.Position : Vector3.zero);
        if (caster != null)
        {
            prefabConfig.attackSound.Play(caster.transform.position);
        }

        // Zero cooldown while the first squad fills, the normal cooldown afterwards.
        if (barracks.NeedCooldown)
        {
            yield return StartCoroutine(DoCooldown());
        }
        else
        {
            yield return StartCoroutine(DoCooldown(0));
        }
    }

    protected internal override void Effect(Vector3 casterPosition, Vector3 targetPosition, Attackable theTarget)
    {
        var gameLogic = The.gameLogic;
        Monster newMon = gameLogic.AddMonster(player, MonsterKind, barracks.Spawn.slot.Node, forceLevel : barracks.level);
        BarracksMobAI ai = newMon.ai as BarracksMobAI;
        ai.barracks = barracks;
        int pos = barracks.units.Count;
        barracks.units.Add(newMon);
        // Three units per column, 0.6 apart: index 4 gives (1, 1) times 0.6, that is (0.6, 0.6).
        barracks.units[pos].graphTraveler.SetOfffset(new Vector3(pos / 3, pos % 3) * 0.6f);
        newMon.StartMove(barracks.RallyPoint);
    }
    internal override bool IsBetterTarget(Attackable a, Attackable b)
    {
        return false;
    }

    public void SetBarracks(Barracks barracks)
    {
        this.barracks = barracks;
    }
}

/*
 * Builds a monster through a slot's monster spawn. The cast waits frame by frame until
 * BuildDelegate has stored a chosen slot's spawn, then runs the base build and clears the spawn so
 * the next cast waits again.
 */
using UnityEngine;
using System.Collections;

public class UnitBuildOnSlotSpell : UnitBuildSpell
{
    public Transform GhostPrefab;

    private MonsterSpawn spawn;

    protected internal override void Effect(Vector3 effectPosition, Vector3 targetPosition, Attackable theTarget)
    {
        var monster = spawn.AddMonster(monsterKind, player);

        if (monster != null) {
            monsterDelegate(monster);
        }
    }

    protected override IEnumerator SpellAction(Attackable target)
    {
        Debug.Log("UIStatus.SelectSlot");

        while (spawn == null) {
            yield return null;
        }

        yield return StartCoroutine(base.SpellAction(target));

        spawn = null;
    }

    void BuildDelegate(Slot s)
    {
        spawn = s.monsterSpawn;
    }

    bool CanBuildDelegate(Slot s) 
    {
        // A slot qualifies only if it has a spawn that can build this monster kind.
        return s.monsterSpawn != null && s.monsterSpawn.CanBuild(monsterKind);
    }

    public override void ToggleCast()
    {
        Cancel();
    }

    public override void Cancel()
    {
        The.ui.uiStatus = UIStatus.Normal;
        base.Cancel();
    }
}

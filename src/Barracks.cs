/*
 * Runs a building that keeps a squad of monsters at a rally point. When ready, it reads the squad
 * size and range from its default spell, links that BarracksSpawn to itself and starts SpawnUnit,
 * which casts until the units list reaches the limit. RespawnUnits then prunes dead units each
 * frame. Once the squad is gone, it waits five seconds and starts SpawnUnit again. A touch-driven
 * coroutine lets the player move the rally point and sends every unit there.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class Barracks : Building
{
    public GameObject AimPrefab;

    internal GraphPosition RallyPoint;

    internal float Range;

    /// <summary>
    /// Filled by BarracksSpawn.Effect; dead entries are removed only in RespawnUnits.
    /// </summary>
    internal List<Monster> units = new List<Monster>();

    private BarracksSpawn spell;

    /// <summary>
    /// Set equal to the limit when SpawnUnit finishes, so RespawnUnits casts extra units only if
    /// the limit is raised later through SetConfig.
    /// </summary>
    private int monsterCount;

    private int maxMonsterCount;

    /// <summary>
    /// Read by BarracksSpawn: false while the first squad fills, so those casts get a zero
    /// cooldown, and true afterwards.
    /// </summary>
    internal bool NeedCooldown;

    public override void OnReady(bool manually = true)
    {
        base.OnReady(manually);

        // Must run before SpawnUnit, whose loop compares against maxMonsterCount.
        UpdateConfig();

        RallyPoint = Spawn.BarracksRallyNode.GetAnyGraphPosition();

        spell = SpellContainer.DefaultSpell as BarracksSpawn;
        // The spell needs this link before its first cast, since its Effect adds each monster to
        // this barracks.
        spell.SetBarracks(this);

        StartCoroutine(SpawnUnit());
    }

    protected override void SetConfig(BuildingLevelConfig newConfig)
    {
        base.SetConfig(newConfig);

        UpdateConfig();
    }

    private void UpdateConfig()
    {
        // Special1 is a float rounded to the squad size, e.g. 2.6 gives 3.
        maxMonsterCount = Mathf.RoundToInt(SpellContainer.DefaultSpell.config.Special1);
        Range = SpellContainer.DefaultSpell.config.AttackRange;
    }

    private IEnumerator SpawnUnit()
    {
        NeedCooldown = false;

        // One cast attempt per frame; the count grows as the spell's Effect adds monsters.
        while (units.Count < maxMonsterCount)
        {
            if (spell.CanCast())
            {
                spell.Cast(null);
            }

            yield return null;
        }

        monsterCount = maxMonsterCount;
        NeedCooldown = true;

        StartCoroutine(RespawnUnits());
    }

    private IEnumerator RespawnUnits()
    {
        while (true)
        {
            // Check dead Monsters
            while (units.Count > 0)
            {
                // Prunes null and dead units every frame while any remain.
                units.RemoveAll(x => x == null || !x.IsAlive());

                if (monsterCount < maxMonsterCount && spell.CanCast())
                {
                    monsterCount++;
                    spell.Cast(null);
                }

                yield return null;
            }

            // Reached when every unit is gone; the new SpawnUnit starts its own RespawnUnits, so
            // this coroutine ends here.
            yield return new WaitForSeconds(5);
            StartCoroutine(SpawnUnit());
            yield break;
        }
    }

    public void SetRallyPoint(GraphPosition graphPosition)
    {
        RallyPoint = graphPosition;
        foreach (Monster monster in units)
        {
            monster.StartMove(RallyPoint);
        }
    }

    private IEnumerator SetRallyPointCoroutine()
    {
        // Rally mode lasts until the touch ends and is reset to Normal below.
        The.ui.uiStatus = UIStatus.SetRallyPoint;
        GameObject aimPoint = Instantiate(AimPrefab, RallyPoint.GetRealDirection(), Quaternion.identity) as GameObject;
        InputManager.Touch rallyTouch = null;
        GraphPosition graphPosition = default(GraphPosition);
        bool finished = false;
        do
        {
            foreach (InputManager.Touch touch in The.gameLogic.inputManager.Touches)
            {
                // A touch that begins in the spell target area while still tagged for UI is
                // re-tagged and remembered as the rally touch.
                if (touch.phase == TouchPhase.Began && UI.IsSpellTargetArea(touch.position) &&
                    touch.usage == TouchUsage.UI)
                {
                    touch.usage = TouchUsage.SetRallyPoint;
                    rallyTouch = touch;
                }

                if (rallyTouch != null && touch == rallyTouch &&
                    rallyTouch.usage == TouchUsage.SetRallyPoint)
                {
                    // Only the first returned position within Range is used, and the aim marker
                    // follows it each frame the touch is held.
                    List<KeyValuePair<GraphPosition, float>> closestEdges = attackable.player.MobGraph.GetNearesetPositionToRay(The.camera.ScreenPointToRay(touch.position), attackable.Position, Range);
                    foreach (KeyValuePair<GraphPosition, float> edge in closestEdges)
                    {
                        graphPosition = edge.Key;

                        aimPoint.transform.position = graphPosition.GetRealPosition();
                        break;
                    }

                    // Lifting the finger commits the last position found.
                    if (touch.phase == TouchPhase.Ended)
                    {
                        finished = true;
                        break;
                    }
                }
            }

            if (!finished)
            {
                yield return null;
            }
        }
        while (!finished);

        The.ui.uiStatus = UIStatus.Normal;
        SetRallyPoint(graphPosition);
        Destroy(aimPoint);
    }

    public void StartSetRallyPoint()
    {
        ShowCurrentRage();
        StartCoroutine(SetRallyPointCoroutine());
    }
}

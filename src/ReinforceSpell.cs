/*
 * When an aimed cast lands, spawns MonsterCount hammer monsters at the aimed graph position, each
 * rallying there with range 7, then moves each to a shifted spot chosen by its loop index.
 */
using UnityEngine;

public class ReinforceSpell : AimSpell
{
    public int MonsterCount = 2;

    protected override void OnCast(GraphPosition graphPosition)
    {
        for (int i = 0; i < MonsterCount; i++) {
            Monster mon = The.gameLogic.AddMonster(player, MonsterKind.Hammer, graphPosition.a, null, false, 1, true, false);

            mon.graphTraveler.SetGraphPosition(graphPosition);

            var mobAi = mon.ai as BarracksMobAI;
            mobAi.center = graphPosition.GetRealPosition();
            mobAi.range = 7;
            mobAi.RallyPoint = graphPosition;

            bool init;
            mon.StartMove(player.MobGraph.GetShiftedPosition(graphPosition, i, null, out init));
        }

    }
}

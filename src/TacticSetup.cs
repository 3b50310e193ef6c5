/*
 * Two static lookup tables mapping MonsterKind to a float value: one for units listed as anti-air
 * and one for support units. Kinds not listed have no entry, so reads need TryGetValue or
 * ContainsKey.
 */
using System.Collections.Generic;

public static class TacticSetup
{
    public static Dictionary<MonsterKind, float> AntiAirUnits = new Dictionary<MonsterKind, float>
    {
        {MonsterKind.RevoGirl, 150},
        {MonsterKind.SteamoCopter, 750},
        {MonsterKind.Airship, 3000},

        {MonsterKind.ElfArcher, 150},
        {MonsterKind.Eagle, 750},
        {MonsterKind.Dragon, 2500},
    };
    public static Dictionary<MonsterKind, float> SupportUnits = new Dictionary<MonsterKind, float>
    {
        {MonsterKind.Cannon, 4500},
        {MonsterKind.Druid, 3000},
    };
}

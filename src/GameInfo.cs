/// <summary>
/// What a player did in the current game: buildings and units built, buildings destroyed and
/// lost, gold collected and spent, resources generated.
/// </summary>
public class GameInfo
{
    public int BuildingsBuilt;
    public int BuildingsKilled;
    public int BuildingsLost;
    public int MonstersBuilt;
    public int CollectedGold { get; set; }
    public int SpentGold { get; set; }
    public GameResources TotalResourcesGenerated { get; set; }

    public GameInfo()
    {
        TotalResourcesGenerated = new GameResources
        {
            { ResourceType.Gold, 0 }, { ResourceType.Wood, 0 }, { ResourceType.Crystal, 0 }, { ResourceType.Energy, 0 }
        };
    }

    public void BuildingBuilt(Building building)
    {
        BuildingsBuilt++;
    }

    public void BuildingKilled(Building building)
    {
        BuildingsKilled++;
    }

    public void BuildingLost(Building building)
    {
        BuildingsLost++;
    }

    public void MonsterBuilt(Monster monster)
    {
        MonstersBuilt++;
    }
}

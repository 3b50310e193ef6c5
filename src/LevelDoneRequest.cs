/// <summary>
/// Request to game/lvlDone reporting a level number, its campaign and whether the level was won.
/// </summary>
public class LevelDoneRequest : Request {

    public int level;
    public Campaign campaign;
    public bool win;

    public LevelDoneRequest(int level, Campaign campaign, bool win)
    {
        this.level = level;
        this.campaign = campaign;
        this.win = win;
    }

    public override string url {        
        get { return "game/lvlDone"; } 
    }
}

/// <summary>
/// Save endpoints. LoadSaveRequest and SaveInfoRequest name save/load and save/info and carry no
/// fields. SaveProgressRequest sends a data string, a description, the current and last save hashes
/// and a format number to save. SaveLogInfo describes one stored save with its description, hash,
/// creation time and format.
/// </summary>
internal class LoadSaveRequest : Request
{
    #region implemented abstract members of Request

    public override string url
    {
        get
        {
            return "save/load";
        }
    }
    #endregion
}

public class SaveInfoRequest : Request
{
    #region implemented abstract members of Request

    public override string url
    {
        get
        {
            return "save/info";
        }
    }

    #endregion
}


public class SaveLogInfo
{
    public string description;
    public string saveHash;
    public long createdAt;
    public int format;

    public override string ToString()
    {
        return string.Format("Description: {0}, SaveHash: {1}, CreatedAt: {2}, Format: {3}", description, saveHash, createdAt, format);
    }
}

/// <summary>
/// No constructor is declared, so callers set every field directly after construction.
/// </summary>
internal class SaveProgressRequest : Request
{
    public string data;
    public string desc;
    public string currentSaveHash;
    public string lastSaveHash;
    public int format;
    #region implemented abstract members of Request

    public override string url
    {
        get
        {
            return "save";
        }
    }

    #endregion
}

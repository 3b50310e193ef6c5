/// <summary>
/// Pair of save hashes, one local and one remote, with a ToString that prints both.
/// </summary>
public class SaveProgressState 
{
    public string localSaveHash;
    public string remoteSaveHash;

    public override string ToString()
    {
        return string.Format("LocalSaveHash: {0}, RemoteSaveHash: {1}", localSaveHash, remoteSaveHash);
    }
}

/// <summary>
/// Request that carries an integer item id and targets the wealth/addItem endpoint.
/// </summary>
internal class AddInventoryItem : Request
{
    public int itemId;

    public AddInventoryItem(){}

    #region implemented abstract members of Request
    public override string url
    {
        get
        {
            return "wealth/addItem";
        }
    }
    #endregion
}

/*
 * Request to wealth/addItem that carries the item id as a string, unlike AddInventoryItem's
 * integer id.
 */
using System;

internal class InventoryGiveRequest : Request
{
    public string itemId;

    public InventoryGiveRequest(string itemId, DateTime? expireDate)
    {
        this.itemId = itemId;
    }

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

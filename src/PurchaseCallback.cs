/// <summary>
/// Called by a payment service when a purchase is made: the item, the new balance and the amount
/// added.
/// </summary>
public delegate void PurchaseCallback(ItemType type, int balance, int amountAdded);

/// <summary>
/// Why a wealth balance changed; reported to the server with each Transaction.
/// </summary>
public enum TransactionType
{
	PurchaseRubies,
	SpendRubies,
	BonusIncome,
	SpendLife,
	LifeGift,
	LifeIncomeByTimer,
}

/// <summary>
/// State of an unlock button or small popup, from locked requirements to the maximum level.
/// </summary>
public enum UnlockButtonState
{
	None,
	LockedReqsAll,
	LockedReqs,
	Unlock,
	UnlockNoMoney,
	Upgrade,
	UpgradeNoMoney,
	MaxLevel,
}

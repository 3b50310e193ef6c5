using System;

/// <summary>
/// One change of a wealth balance, queued until it is reported to the server
/// (ReportTransactionsRequest).
/// </summary>
public class Transaction
{
	public WealthType type;
	public int delta;
	public TransactionType txType;
	public DateTime updateTime;

	public Transaction()
	{
	}

	public Transaction(WealthType type, int delta, TransactionType txType, DateTime updateTime)
	{
		this.type = type;
		this.delta = delta;
		this.txType = txType;
		this.updateTime = updateTime;
	}

	public override string ToString()
	{
		return string.Format("{0} {1:+0;-0;0} {2} at {3:u}", type, delta, txType, updateTime);
	}
}

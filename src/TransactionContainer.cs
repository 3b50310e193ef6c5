/*
 * Queue of transactions, whose length is reported as the unreported transactions count.
 */
using System.Collections.Generic;

public class TransactionContainer
{
    public List<Transaction> transactionQueue = new List<Transaction>();

    public int GetUnreportedTransactionsCount()
    {
        return transactionQueue.Count;
    }
}

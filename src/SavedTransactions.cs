using UnityEngine;

/// <summary>
/// The wealth transactions not yet reported to the server.
/// </summary>
public class SavedTransactions : TransactionContainer
{
    public void LogTransactions()
    {
        Debug.Log("Unreported transactions: " + transactionQueue.Count);
        foreach (var transaction in transactionQueue)
        {
            Debug.Log(transaction.ToString());
        }
    }
}

/*
 * Request to the wealth endpoint carrying a list of transactions. The list is stored by reference,
 * not copied, so later changes to it show in the request.
 */
using System.Security.Cryptography;
using System.Collections.Generic;

internal class ReportTransactionsRequest : Request
{
    public List<Transaction> transactions;

    public ReportTransactionsRequest(List<Transaction> transactions)
    {
        this.transactions = transactions;
    }

    #region implemented abstract members of Request

    public override string url
    {
        get
        {
            return "wealth";
        }
    }

    #endregion
}

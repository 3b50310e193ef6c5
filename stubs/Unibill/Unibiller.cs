// Stand-in for Unibill's Unibiller (Unibill billing package, not available here). No store is
// reachable, so it answers unpaid: a purchase is cancelled, nothing is ever owned and a restore
// brings nothing back. Only a test may let the next purchase complete (CompleteNextPurchaseForTest).
using System;
using System.Collections.Generic;

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchasableItem> onPurchaseComplete;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<bool> onTransactionsRestored;

	/// <summary>For tests only: the next initiatePurchase completes and counts once.</summary>
	public static bool CompleteNextPurchaseForTest;

	static Dictionary<string, int> purchaseCounts = new Dictionary<string, int>();

	public static bool Initialised { get; private set; }

	public static void Initialise()
	{
		Initialised = true;
		if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS);
	}

	public static void initiatePurchase(string purchasableId, string developerPayload = "")
	{
		PurchasableItem item = new PurchasableItem(purchasableId);
		if (!Initialised)
		{
			if (onPurchaseFailed != null) onPurchaseFailed(item);
			return;
		}
		if (CompleteNextPurchaseForTest)
		{
			CompleteNextPurchaseForTest = false;
			int count;
			purchaseCounts.TryGetValue(purchasableId, out count);
			purchaseCounts[purchasableId] = count + 1;
			if (onPurchaseComplete != null) onPurchaseComplete(item);
			return;
		}
		if (onPurchaseCancelled != null) onPurchaseCancelled(item);
	}

	public static int GetPurchaseCount(PurchasableItem item)
	{
		int count;
		purchaseCounts.TryGetValue(item.Id, out count);
		return count;
	}

	public static void restoreTransactions()
	{
		if (onTransactionsRestored != null) onTransactionsRestored(true);
	}
}

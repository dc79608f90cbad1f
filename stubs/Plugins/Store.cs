// Stand-in for the in-app store plug-in: it receives OpenBuy on the pause menu's object, shows its table (OpenBuyTable)
// and answers unpaid (PurchaseFailed). Only a test's own call to approveNextPurchase makes one purchase succeed.
using UnityEngine;

public class InAppStore : MonoBehaviour
{
	static bool approved;
	public static void approveNextPurchase() { approved = true; }
	void OpenBuy()
	{
		gameObject.SendMessage("OpenBuyTable");
		gameObject.SendMessage(approved ? "PurchaseSuccessful" : "PurchaseFailed");
		approved = false;
	}
}

// Stand-in for the in-app billing service: every purchase answers unpaid. Only a test's own code
// may set answerPaid to have it answer paid.
using System;
using UnityEngine;

public class PurchaseResult
{
	public bool success;
}

public class InAppManager : MonoBehaviour
{
	public bool answerPaid;

	public void PurchaseProduct(string sku, Action<PurchaseResult> done)
	{
		Debug.Log("InApp: purchase " + sku + (answerPaid ? " paid" : " unpaid"));
		done(new PurchaseResult { success = answerPaid });
	}
}

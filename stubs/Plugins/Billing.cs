// Stand-in for the Android in-app billing plugin: billing starts with the app's key and answers
// that it is supported; a purchase answers unpaid (purchase failed). Each answer is printed and
// raised as the manager's event. Only a test's own call sets answerPaid.
using System;
using UnityEngine;

public class IABAndroid
{
	/// <summary>
	/// False unless a test sets it: then a purchase succeeds.
	/// </summary>
	public static bool answerPaid;

	public static void init(string p_publicKey)
	{
		Debug.Log("IABAndroid.init " + p_publicKey + " -> billing supported");
		if (IABAndroidManager.billingSupportedEvent != null)
			IABAndroidManager.billingSupportedEvent(true);
	}

	public static void purchaseProduct(string p_productId)
	{
		if (answerPaid)
		{
			Debug.Log("IABAndroid.purchaseProduct " + p_productId + " -> purchase succeeded");
			if (IABAndroidManager.purchaseSucceededEvent != null)
				IABAndroidManager.purchaseSucceededEvent(p_productId);
		}
		else
		{
			Debug.Log("IABAndroid.purchaseProduct " + p_productId + " -> purchase failed (unpaid)");
			if (IABAndroidManager.purchaseFailedEvent != null)
				IABAndroidManager.purchaseFailedEvent(p_productId);
		}
	}
}

/// <summary>
/// The plugin's event receiver: the billing service's answers arrive as these events.
/// </summary>
public class IABAndroidManager : MonoBehaviour
{
	public static Action<bool> billingSupportedEvent;
	public static Action<string> purchaseSucceededEvent;
	public static Action<string> purchaseFailedEvent;
	public static Action<string> purchaseCancelledEvent;
	public static Action<string> purchaseRefundedEvent;
	public static Action<string, string> purchaseSignatureVerifiedEvent;
	public static Action transactionsRestoredEvent;
	public static Action<string> transactionRestoreFailedEvent;
}

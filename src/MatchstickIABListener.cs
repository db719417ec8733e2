/*
 * Connects the static IABAndroidManager billing events to the game. OnEnable subscribes and
 * OnDisable removes the same handlers, so none stay attached after the component is disabled. Only
 * two handlers act: billing support is copied into IABManager.isBillingSupported, which gates
 * purchase requests, and a successful purchase grants premium hints.
 */
using UnityEngine;

public class MatchstickIABListener : MonoBehaviour
{
	void OnEnable()
	{
		IABAndroidManager.billingSupportedEvent += billingSupportedEvent;
		IABAndroidManager.purchaseSucceededEvent += purchaseSucceededEvent;
		IABAndroidManager.purchaseFailedEvent += purchaseFailedEvent;
		IABAndroidManager.purchaseCancelledEvent += purchaseCancelledEvent;
		IABAndroidManager.purchaseRefundedEvent += purchaseRefundedEvent;
		IABAndroidManager.purchaseSignatureVerifiedEvent += purchaseSignatureVerifiedEvent;
		IABAndroidManager.transactionsRestoredEvent += transactionsRestoredEvent;
		IABAndroidManager.transactionRestoreFailedEvent += transactionRestoreFailedEvent;
	}
	
	void OnDisable()
	{
		IABAndroidManager.billingSupportedEvent -= billingSupportedEvent;
		IABAndroidManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		IABAndroidManager.purchaseFailedEvent -= purchaseFailedEvent;
		IABAndroidManager.purchaseCancelledEvent -= purchaseCancelledEvent;
		IABAndroidManager.purchaseRefundedEvent -= purchaseRefundedEvent;
		IABAndroidManager.purchaseSignatureVerifiedEvent -= purchaseSignatureVerifiedEvent;
		IABAndroidManager.transactionsRestoredEvent -= transactionsRestoredEvent;
		IABAndroidManager.transactionRestoreFailedEvent -= transactionRestoreFailedEvent;
	}
	
	void billingSupportedEvent(bool isSupported)
	{
		IABManager.isBillingSupported = isSupported;
	}

	void purchaseSignatureVerifiedEvent (string signedData, string signature)
	{
	}
	
	/// <summary>
	/// The hint count comes from each case, not from the product ID text; for example
	/// BUY_ID_8_HINTS adds 8. An unknown product ID matches no case and adds nothing.
	/// </summary>
	void purchaseSucceededEvent(string productId)
	{
		switch(productId)
		{
		case IABManager.BUY_ID_4_HINTS:
			GameCoreWrapper.Instance.AddPremiumHint(4);
			break;
		case IABManager.BUY_ID_8_HINTS:
			GameCoreWrapper.Instance.AddPremiumHint(8);
			break;
		case IABManager.BUY_ID_18_HINTS:
			GameCoreWrapper.Instance.AddPremiumHint(18);
			break;
		}
		
	}
	
	void purchaseCancelledEvent(string productId)
	{

	}
	
	void purchaseRefundedEvent( string productId )
	{

	}

	void purchaseFailedEvent( string productId )
	{
	}	

	void transactionsRestoredEvent () 
	{
	}
	
	void transactionRestoreFailedEvent( string error )
	{
	}
}

/*
 * Turns TRIGGER_BUY_HINTS events into IABAndroid purchase requests. Start initialises billing with
 * the key and subscribes to triggers; a request goes out only once MatchstickIABListener has set
 * isBillingSupported to true, otherwise it is dropped.
 */
using UnityEngine;

public class IABManager : MonoBehaviour {
	public const string IN_APP_BILLING_KEY	= "YOUR_IN_APP_BILLING_PUBLIC_KEY";
	public const string BUY_ID_4_HINTS      = "matchstick_buy_5_hints";
	public const string BUY_ID_8_HINTS      = "matchstick_buy_10_hints";
	public const string BUY_ID_18_HINTS     = "matchstick_buy_25_hints";

	public static bool isBillingSupported = false;
	// Use this for initialization
	void Awake () {
	}

	void Start(){
		EventManager.AddTriggerListener(TriggerListener);
		IABAndroid.init(IN_APP_BILLING_KEY);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void TriggerListener(string p_callerName, EventObject p_eventData)
	{ 
		if(p_eventData.ID.Equals(GameTriggerConstant.TRIGGER_BUY_HINTS))
		{
			string _productId = (string)p_eventData.data;
			
			if (isBillingSupported == true) {
				IABAndroid.purchaseProduct(_productId);
			}
		}
	}
}

/*
 * Shows a feedback popup and can open an email composer. Init takes the text from
 * StringsConstant.FEEDBACK, replaces one email address with another, then sets it on a centered
 * white label and initialises it. In Run, exit clears the popup state and hides the group. Send
 * opens the email composer with a fixed subject and an empty body, addressed to the same address
 * that was written into the text.
 */
using System;

using UnityEngine;

/// <summary>
/// Popup feedback state.
/// </summary>
public class PopupFeedbackState : StateMachine.State {

	/// <summary>
	/// UI group shown in Init and hidden on exit.
	/// </summary>
	private const string PP_GROUP_ID = "sendFeedbackPopup";
	
	public GuiManager guiManager;
	
	/// <summary>
	/// Init.
	/// </summary>
	/// <param name='p_machine'>
	/// P_machine.
	/// </param>
	public override void Init (StateMachine p_machine)
	{
		base.Init (p_machine);
		UIManager.GetInstance().enableGroup(PopupFeedbackState .PP_GROUP_ID, true);

        string feedback = StringsConstant.FEEDBACK;
        // Replace swaps every occurrence of the first address. If the constant does not contain
        // it, the text is left unchanged.
        feedback = feedback.Replace("tacotyqa@gmail.com", "dorritor.app@evtarel.com.cn");
        Debug.Log(feedback);
        (UIManager.GetInstance().controls["sendFeedbackPopup/feedbackTxt"] as UILabel).Value = feedback;
		(UIManager.GetInstance().controls["sendFeedbackPopup/feedbackTxt"] as UILabel).alignment = TextAnchor.MiddleCenter;
		(UIManager.GetInstance().controls["sendFeedbackPopup/feedbackTxt"] as UILabel).font = "feedbackFont";
		(UIManager.GetInstance().controls["sendFeedbackPopup/feedbackTxt"] as UILabel).fontColor = Color.white;
		(UIManager.GetInstance().controls["sendFeedbackPopup/feedbackTxt"] as UILabel).InitLabel();
	}
	
	/// <summary>
	/// Runs the specified p_depth.
	/// </summary>
	/// <param name='p_depth'>
	/// P_depth.
	/// </param>
	public override void Run(int p_depth)
	{
		if (guiManager.mainGuiEvent != null)
		{
			object[] evArgs = guiManager.popupEvent.param as object[];
			if (guiManager.popupEvent.eventId == "click")
			{	
				switch (evArgs[0].ToString())
				{
				case "btnExit":
						guiManager.SetPopupState("none");
						UIManager.GetInstance().enableGroup(PopupFeedbackState .PP_GROUP_ID, false);
						break;

						case "btnSend":
                        // The recipient is the address substituted into the label in Init, so the
                        // address shown and the one used agree.
                        EtceteraAndroid.showEmailComposer("dorritor.app@evtarel.com.cn", "Match Stick Support", string.Empty, true);
						break;
					default:
						break;
				}
								
				GameCoreWrapper.Instance.PlayGenericButton();
			}
		}
	}
}

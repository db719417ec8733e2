/*
 * Shows an info popup with StringsConstant.ABOUT_MESSAGE in a centered white label. Init fills and
 * initialises the label. Run clears the popup state and hides the group when the exit button is
 * clicked.
 */
using UnityEngine;

/// <summary>
/// Popup info state.
/// </summary>
public class PopupInfoState : StateMachine.State {

	/// <summary>
	/// UI group shown in Init and hidden on exit.
	/// </summary>
	private const string PP_GROUP_ID = "infoPopup";
	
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
		// The group is enabled first. The value, alignment, font and color are then all set before
		// InitLabel is called.
		UIManager.GetInstance().enableGroup(PopupInfoState .PP_GROUP_ID, true);
		(UIManager.GetInstance().controls["infoPopup/infoTxt"] as UILabel).Value = StringsConstant.ABOUT_MESSAGE;
		(UIManager.GetInstance().controls["infoPopup/infoTxt"] as UILabel).alignment = TextAnchor.MiddleCenter;
		(UIManager.GetInstance().controls["infoPopup/infoTxt"] as UILabel).font = "defaultFont";
		(UIManager.GetInstance().controls["infoPopup/infoTxt"] as UILabel).fontColor = Color.white;
		(UIManager.GetInstance().controls["infoPopup/infoTxt"] as UILabel).InitLabel();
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
				// Exit is the only button handled, but any click still plays the button sound
				// below.
				case "btnExit":
						guiManager.SetPopupState("none");
						UIManager.GetInstance().enableGroup(PopupInfoState .PP_GROUP_ID, false);
						break;
					default:
						break;
				}
								
				GameCoreWrapper.Instance.PlayGenericButton();
			}
		}
	}
}

/*
 * Asks the player to confirm quitting. Init shows the exit popup group over the main background.
 * In Run, a yes click ends the app, and a no click clears the popup state and hides the group.
 */
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// Popup exit state.
/// </summary>
public class PopupExitState : StateMachine.State {

	/// <summary>
	/// UI group shown in Init and hidden on a no click.
	/// </summary>
	private const string PP_GROUP_ID = "exitPopup";
	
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
		UIManager.GetInstance().enableGroup(PopupExitState.PP_GROUP_ID, true);
        GuiManager.uiMainBg.active = true;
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
				case "btnYes":
						// On Android the current process is killed outright, so Application.Quit
						// below is reached only on other platforms.
						if (Application.platform == RuntimePlatform.Android)
						{
							Process.GetCurrentProcess().Kill();
						}

						Application.Quit();
						break;

						case "btnNo":
						guiManager.SetPopupState("none");
						UIManager.GetInstance().enableGroup(PopupExitState.PP_GROUP_ID, false);
						break;
					default:
						break;
				}
								
				GameCoreWrapper.Instance.PlayGenericButton();
			}
		}
	}
}

/*
 * Prompts the player to rate the app. Init hides every UI group, then shows the main menu group
 * and this popup, so only the menu sits behind it. It fills three labels with localized text
 * (message, yes, no), sets their alignment, font and color, and calls InitLabel on each. Run
 * records the answer in the "rateCount" player preference, saves at once and closes the popup.
 * Rating stores 7 and opens the store page. Reminding later stores 0.
 */
using UnityEngine;

/// <summary>
/// Popup rate app.
/// </summary>
public class PopupRateApp : StateMachine.State {

	private const string PP_GROUP_ID = "rateAppPopup";
	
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
        // Clearing every group first means that, whatever screen was showing, only the main menu
        // and this popup stay visible.
        UIManager.GetInstance().enableAllGroups(false);
        UIManager.GetInstance().enableGroup("mainMenuUI", true);
        UIManager.GetInstance().enableGroup(PopupRateApp.PP_GROUP_ID, true);
		
		// Each label gets its value, alignment, font and color before its own InitLabel call.
		GuiManager.uiMainBg.active = true;
		(UIManager.GetInstance().controls["rateAppPopup/labelMessage"] as UILabel).Value = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.TXT_RATE);
		(UIManager.GetInstance().controls["rateAppPopup/labelMessage"] as UILabel).alignment = TextAnchor.MiddleCenter;
		(UIManager.GetInstance().controls["rateAppPopup/labelMessage"] as UILabel).font = "defaultFont";
		(UIManager.GetInstance().controls["rateAppPopup/labelMessage"] as UILabel).fontColor = Color.white;
		(UIManager.GetInstance().controls["rateAppPopup/labelMessage"] as UILabel).InitLabel();

        (UIManager.GetInstance().controls["rateAppPopup/labelRateApp"] as UILabel).Value = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.LBL_YES);
		(UIManager.GetInstance().controls["rateAppPopup/labelRateApp"] as UILabel).alignment = TextAnchor.MiddleCenter;
		(UIManager.GetInstance().controls["rateAppPopup/labelRateApp"] as UILabel).font = "defaultFont";
		(UIManager.GetInstance().controls["rateAppPopup/labelRateApp"] as UILabel).fontColor = Color.white;
		(UIManager.GetInstance().controls["rateAppPopup/labelRateApp"] as UILabel).InitLabel();

        (UIManager.GetInstance().controls["rateAppPopup/labelRemindLater"] as UILabel).Value = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.LBL_NO);
		(UIManager.GetInstance().controls["rateAppPopup/labelRemindLater"] as UILabel).alignment = TextAnchor.MiddleCenter;
		(UIManager.GetInstance().controls["rateAppPopup/labelRemindLater"] as UILabel).font = "defaultFont";
		(UIManager.GetInstance().controls["rateAppPopup/labelRemindLater"] as UILabel).fontColor = Color.white;
		(UIManager.GetInstance().controls["rateAppPopup/labelRemindLater"] as UILabel).InitLabel();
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
				case "btnRateApp":
						
                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.tacotyph.games.puzzle.matchstickpuzzles");
					// 7 is written after the rating page is opened. PlayerPrefs.Save writes the
					// change to disk at once rather than at app exit.
					PlayerPrefs.SetInt("rateCount", 7);
                    PlayerPrefs.Save();
                    guiManager.SetPopupState("none");
                    UIManager.GetInstance().enableGroup(PopupRateApp.PP_GROUP_ID, false);
					break;
				case "btnRemindLater":
						// Choosing later resets the counter to 0 and saves it immediately.
						PlayerPrefs.SetInt("rateCount", 0);
                        PlayerPrefs.Save();
						
                    // Both answers close the popup the same way: the popup state is set to "none"
                    // and the group is hidden.
                    guiManager.SetPopupState("none");
                    UIManager.GetInstance().enableGroup(PopupRateApp.PP_GROUP_ID, false);
						break;
					default:
						break;
				}
								
				GameCoreWrapper.Instance.PlayGenericButton();
			}
		}
	}
}

/*
 * Drives the main menu as a state of the state machine. Init hides every UI group except the main
 * menu, sets the two backgrounds and enables the six menu buttons. On the first entry in a process
 * it may also swap the title image, and at one load count it may open the download-more-apps
 * popup. Run polls the GuiManager's main GUI event each tick and, for a click, maps the clicked
 * control's name to a screen change, a popup or an action. Buttons are disabled before most popups
 * open, and every click event ends with the generic button sound.
 */
using System;

using UnityEngine;

/// <summary>
/// Main menu gui state.
/// </summary>
public class MainMenuGuiState : StateMachine.State
{
	public GuiManager guiManager;
    /// <summary>
    /// Static, so it outlives any one instance: the download-more-apps popup is offered at most
    /// once per process, and only on an Init where the load counter equals 3.
    /// </summary>
    private static bool isShowDLMorePopup = true;
    /// <summary>
    /// Static one-shot flag, so the title check below runs only on the first Init in a process.
    /// </summary>
    private static bool m_isRunOnce = true;

    /// <summary>
    /// Init.
    /// </summary>
    /// <param name='p_machine'>
    /// P_machine.
    /// </param>
	public override void Init (StateMachine p_machine)
	{
		base.Init (p_machine);
		// Turning every group off first means no other screen's or popup's controls stay visible
		// under the menu.
		UIManager.GetInstance().enableAllGroups(false);
		UIManager.GetInstance().enableGroup("mainMenuUI", true);
        
		GuiManager.uiMainBg.active = true;
		GuiManager.uiLvlSelectBg.active = false;
		
        // A popup opened earlier may have left the buttons disabled, so they are switched back on
        // at each entry.
        EnableAllBtns();

        // Example: on an Init where the counter is 3 and the flag is still true, the popup opens
        // and the flag drops to false. A later Init with the same counter then leaves the buttons
        // enabled.
        if (GameCoreWrapper.AppLoadCtr == 3 && isShowDLMorePopup)
        {
            DisableAllBtns();
            guiManager.SetPopupState("popup_dlmoreapps");
            isShowDLMorePopup = false;
        }

        if (m_isRunOnce)
        {
            m_isRunOnce = false;
            // With this exact path the existing ImgTitle image is left alone. Any other GAME_TITLE
            // path is loaded from Resources as a Texture2D and replaces it.
            if (!StringsConstant.GAME_TITLE.Equals("textures/title_trans/Title_Eng"))
            {
                (UIManager.GetInstance().controls["mainMenuUI/ImgTitle"] as UIImage).Value = Resources.Load(StringsConstant.GAME_TITLE) as Texture2D;
            }
        }
	}

    public void EnableAllBtns()
    {
        UIManager.GetInstance().controls["mainMenuUI/btnExit"].enabled = true;
        UIManager.GetInstance().controls["mainMenuUI/btnPlay"].enabled = true;
        UIManager.GetInstance().controls["mainMenuUI/btnInfo"].enabled = true;
        UIManager.GetInstance().controls["mainMenuUI/btnFeedback"].enabled = true;
        UIManager.GetInstance().controls["mainMenuUI/btnSettings"].enabled = true;
        UIManager.GetInstance().controls["mainMenuUI/btnGameHall"].enabled = true;
    }

    public void DisableAllBtns()
    {
        UIManager.GetInstance().controls["mainMenuUI/btnExit"].enabled = false;
        UIManager.GetInstance().controls["mainMenuUI/btnPlay"].enabled = false;
        UIManager.GetInstance().controls["mainMenuUI/btnFeedback"].enabled = false;
        UIManager.GetInstance().controls["mainMenuUI/btnInfo"].enabled = false;
        UIManager.GetInstance().controls["mainMenuUI/btnSettings"].enabled = false;
        UIManager.GetInstance().controls["mainMenuUI/btnGameHall"].enabled = false;
    }

    /// <summary>
    /// Runs the specified p_depth.
    /// </summary>
    /// <param name='p_depth'>
    /// P_depth.
    /// </param>
    public override void Run(int p_depth)
	{
		// Only the main GUI event is read here; when it is null, this tick does nothing.
		if (guiManager.mainGuiEvent != null)
		{
			object[] evArgs = guiManager.mainGuiEvent.param as object[];
			if (guiManager.mainGuiEvent.eventId == "click")
			{	
				// The first event parameter holds the clicked control's name. A name with no case
				// falls to default, which does nothing but play the click sound below.
				switch (evArgs[0].ToString())
				{
					case "btnExit":
                        // The menu buttons are disabled before the popup opens, so clicks behind
                        // it are not acted on.
                        DisableAllBtns();
						guiManager.SetPopupState("popup_exit");						
						break;
						
					case "btnPlay":
						guiManager.SetGuiState("gui_level_select_A");
						break;
					case "btnBuyHint":
						DisableAllBtns();
						guiManager.SetPopupState("popup_buy_hint");
						break;

					case "btnFacebook":
						Debug.Log("FACEBOOK");
						break;
						
					case "btnTwitter":
						Debug.Log("TWITTER");
						break;
					case "btnSettings":
						DisableAllBtns();
						guiManager.SetPopupState("popup_setting");
						break;					
					case "btnFeedback":
						DisableAllBtns();
						guiManager.SetPopupState("popup_feedback");
						break;					
					case "btnMoreGames":
						Application.OpenURL("https://play.google.com/store/apps/developer?id=DORRITOR+PH+play ");
						break;					
					case "btnInfo":
						DisableAllBtns();
						guiManager.SetPopupState("popup_info");
						break;
					case "btnAchievements":
						guiManager.SetGuiState("gui_achievements");
						break;
					case "btnGameHall":
						GameHall.GetInstance().showHall();
						break;
					default:
						break;
				}
								
				// Plays for every click event, including names that matched no case.
				GameCoreWrapper.Instance.PlayGenericButton();
			}
		}
	}
}

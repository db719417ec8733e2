/*
 * Shows the level-clear popup and turns its buttons into game-flow trigger events. Init shows the
 * extra-hint image only if a hint was rewarded. On the final level it hides the next-level button,
 * moves the retry button and loads a different icon. On every other level it sets the two-button
 * layout and the default icon back. Each of exit, next and retry first calls ClosePopup and then
 * dispatches its trigger, and exit also returns to level select.
 */
using UnityEngine;

/// <summary>
/// Popup level clear state.
/// </summary>
public class PopupLevelClearState : StateMachine.State {

	private const string PP_GROUP_ID = "levelClearPopup";
	
	public GuiManager guiManager;

	/// <summary>
	/// Init.
	/// </summary>
	/// <param name='p_machine'>
	/// P_machine.
	/// </param>
	public override void Init (StateMachine p_machine)
	{
		base.Init(p_machine);
		UIManager.GetInstance().enableGroup(PopupLevelClearState.PP_GROUP_ID, true);

        // Visibility is set in both branches, so the image never keeps its value from the previous
        // clear.
        if (GameCoreWrapper.Instance.IsHintRewarded)
		{
			(UIManager.GetInstance().controls["levelClearPopup/extraHint"] as UIImage).visible = true;
		}
		else
		{
			(UIManager.GetInstance().controls["levelClearPopup/extraHint"] as UIImage).visible = false;
		}
        // On MAX_LEVEL, retry sits at x 0 with next hidden. Otherwise retry goes to x -0.2 and
        // next is shown. Both cases use y -0.15 and z 0.1.
        if (GameCoreWrapper.Instance.GetCurrentLevelProperties().currLvl == LevelIdConstant.MAX_LEVEL)
        {
            (UIManager.GetInstance().controls["levelClearPopup/btnRetryLvl"]).transform.localPosition= new Vector3(0f,-0.15f,0.1f);
            (UIManager.GetInstance().controls["levelClearPopup/btnNextLvl"] as UIButton).visible = false;
            (UIManager.GetInstance().controls["levelClearPopup/imgClearIcon"] as UIImage).Value = Resources.Load("textures/buttons/pop_up_levelclear/happyface") as Texture;
        }
        else
        {
            (UIManager.GetInstance().controls["levelClearPopup/btnRetryLvl"]).transform.localPosition = new Vector3(-0.2f, -0.15f, 0.1f);
            (UIManager.GetInstance().controls["levelClearPopup/btnNextLvl"] as UIButton).visible = true;
            (UIManager.GetInstance().controls["levelClearPopup/imgClearIcon"] as UIImage).Value = Resources.Load("textures/buttons/pop_up_levelclear/correct") as Texture;
        }

	}

    /// <summary>
    /// Clears the active popup and hides this group. It runs before each trigger, so the popup
    /// state is already "none" when the trigger is sent.
    /// </summary>
    private void ClosePopup()
    {
        guiManager.SetPopupState("none");
        UIManager.GetInstance().enableGroup(PopupLevelClearState.PP_GROUP_ID, false);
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
                        ClosePopup();
                        // Exit closes the popup, signals that gameplay is ending, then switches
                        // the GUI to level select A, in that order.
                        EventManager.DispatchTriggerEvent(this.ToString(), GameTriggerConstant.TRIGGER_EXIT_GAME_PLAY);
                        guiManager.SetGuiState("gui_level_select_A");
						break;

					case "btnFacebook":
						Debug.Log("FACEBOOK");
						break;
						
					case "btnNextLvl":
                        ClosePopup();
                        // Next and retry differ only in the trigger they send once the popup is
                        // closed.
                        EventManager.DispatchTriggerEvent(this.ToString(), GameTriggerConstant.TRIGGER_NEXT_LEVEL);
						break;
						
					case "btnRetryLvl":
                        ClosePopup();
                        EventManager.DispatchTriggerEvent(this.ToString(), GameTriggerConstant.TRIGGER_LEVEL_RESET);
						break;
						
					case "btnTwitter":
		                Debug.Log("TWITTER");
						break;
						
					default:
						break;
				}
								
				GameCoreWrapper.Instance.PlayGenericButton();
			}
		}
	}
}

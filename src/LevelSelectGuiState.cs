/*
 * Runs the level-select screen as one state of the GUI state machine. Init shows only the
 * level-select UI group, swaps the backgrounds and fills in the level buttons for the current
 * group. For some languages it then hides the next-set button. Run polls guiManager.mainGuiEvent
 * and routes clicks by control name: back, switching level group, opening a level creator, or
 * starting a level. The static levelGroup holds the chosen group across instances and picks which
 * level range is drawn.
 */
using UnityEngine;



public class LevelSelectGuiState : StateMachine.State
{
	/// <summary>
	/// Owner of the GUI states; used both to read pending GUI events and to switch to another
	/// state.
	/// </summary>
	public GuiManager guiManager;
	
	//==================================================
	// GUI level select state
	//==================================================
	public LevelSelectGuiState()
	{
	}

    /// <summary>
    /// Static, so the chosen group outlives this state object and is read again on the next Init.
    /// </summary>
    public static int levelGroup = 0;
    public const int LEVEL_GROUP1 = 1;
    public const int LEVEL_GROUP2 = 2;

	public override void Init(StateMachine p_machine)
	{
		base.Init(p_machine);
		
		// Every group is disabled before levelSelectUI is enabled, so only this screen's controls
		// stay active.
		UIManager.GetInstance().enableAllGroups(false);
		UIManager.GetInstance().enableGroup("levelSelectUI", true);

        GuiManager.uiMainBg.active = false;
        GuiManager.uiLvlSelectBg.active = true;

        // This runs before the language check, because group 1 sets btnNextSet visible and the
        // check below must override that.
        SetLevelIcon();
        

		// "" + the enum value gives the member's name, which is compared with the current language
		// string.
		if (( Game.GetLocalizationManager().GetLanguage().Equals("" + _ILocalizedResource_Impl.Languages.AR ))
			|| ( Game.GetLocalizationManager().GetLanguage().Equals("" + _ILocalizedResource_Impl.Languages.KO ))
			|| ( Game.GetLocalizationManager().GetLanguage().Equals("" + _ILocalizedResource_Impl.Languages.TR ))
			|| ( Game.GetLocalizationManager().GetLanguage().Equals("" + _ILocalizedResource_Impl.Languages.HE ))
			|| ( Game.GetLocalizationManager().GetLanguage().Equals("" + _ILocalizedResource_Impl.Languages.IW )))
		{
			((UIButton)UIManager.GetInstance().controls["levelSelectUI/btnNextSet"]).visible = false;
		}
	}

    private void SetLevelIcon()
    {
        int startLevel = 0;
        int endLevel = 0;

        // All 30 level controls are hidden first, so icons from the other group don't stay on
        // screen.
        for (int i = 1; i <= 30; i++)
        {
            ((UIImage)UIManager.GetInstance().controls["levelSelectUI/imgFinLvl" + i]).visible = false;
            ((UIButton)UIManager.GetInstance().controls["levelSelectUI/btnLvl" + i]).visible = false;
        }

        // Group 1 covers levels 1 to 20 and group 2 covers levels 21 to 30, with the prev/next
        // buttons toggled to match.
        if (levelGroup == LEVEL_GROUP1)
        {
            startLevel = 1;
            endLevel = 20;

            ((UIButton)UIManager.GetInstance().controls["levelSelectUI/btnPrevSet"]).visible = false;
            ((UIButton)UIManager.GetInstance().controls["levelSelectUI/btnNextSet"]).visible = true;
        }
        else if (levelGroup == LEVEL_GROUP2)
        {
            startLevel = 21;
            endLevel = 30;

            ((UIButton)UIManager.GetInstance().controls["levelSelectUI/btnPrevSet"]).visible = true;
            ((UIButton)UIManager.GetInstance().controls["levelSelectUI/btnNextSet"]).visible = false;
        }

        for (int iLvl = startLevel; iLvl <= endLevel; iLvl++)
        {
            // Status 0 shows a disabled button, 1 an enabled one, and 2 an enabled one plus the
            // finished image; any other value leaves both hidden from the reset loop.
            switch (GameCoreWrapper.Instance.GetLevelStatus(iLvl))
            {
                case 0:
                    ((UIImage)UIManager.GetInstance().controls["levelSelectUI/imgFinLvl" + iLvl]).visible = false;
                    ((UIButton)UIManager.GetInstance().controls["levelSelectUI/btnLvl" + iLvl]).visible = true;
                    ((UIButton)UIManager.GetInstance().controls["levelSelectUI/btnLvl" + iLvl]).enabled = false;
                    break;
                case 1:
                    ((UIImage)UIManager.GetInstance().controls["levelSelectUI/imgFinLvl" + iLvl]).visible = false;
                    ((UIButton)UIManager.GetInstance().controls["levelSelectUI/btnLvl" + iLvl]).visible = true;
                    ((UIButton)UIManager.GetInstance().controls["levelSelectUI/btnLvl" + iLvl]).enabled = true;
                    break;
                case 2:
                    ((UIImage)UIManager.GetInstance().controls["levelSelectUI/imgFinLvl" + iLvl]).visible = true;
                    ((UIButton)UIManager.GetInstance().controls["levelSelectUI/btnLvl" + iLvl]).visible = true;
                    ((UIButton)UIManager.GetInstance().controls["levelSelectUI/btnLvl" + iLvl]).enabled = true;
                    break;
            }
        }

        


    }


	/// <summary>
	/// The GUI switches to gameplay first, then the play trigger carries the level number.
	/// </summary>
	private void SetPuzzleLevel(int p_level)
	{
		//active game play
		guiManager.SetGuiState("gui_game_play");
        EventManager.DispatchTriggerEvent(this.ToString(), GameTriggerConstant.TRIGGER_GAME_PLAY, p_level);
	}
	
	/// <summary>
	/// Strips the prefix and parses the rest, so "btnLvl12" starts level 12; a name without a
	/// number makes int.Parse throw.
	/// </summary>
	private void LevelChecker(string p_level)
	{
		SetPuzzleLevel (int.Parse(p_level.Replace("btnLvl", "")));
	}

	//==================================================
	// MAIN RUNNING STATE OF GUI
	//==================================================
	public override void Run(int p_depth)
	{
		// A null event means nothing happened this frame.
		if (( guiManager.mainGuiEvent != null ))
		{
			object[] l_params = guiManager.mainGuiEvent.param as object[];
			if (guiManager.mainGuiEvent.eventId == "click")
			{
				// Concatenating with "" turns the first parameter into a string, so a null becomes
				// "".
				if (( l_params[0] + "" == "btnBackToMain"))
				{
					//back to main menu
					guiManager.SetGuiState("gui_main_menu");
				}
                else if (l_params[0] + "" == "btnNextSet")
                {
                    levelGroup = LEVEL_GROUP2;
                    SetLevelIcon();
                }
                else if (l_params[0] + "" == "btnPrevSet")
                {
                    levelGroup = LEVEL_GROUP1;
                    SetLevelIcon();
                }
                else if (l_params[0] + "" == "btnLvlCreator1")
                {
                    guiManager.SetGuiState("gui_level_creator");
                    EventManager.DispatchTriggerEvent(this.ToString(), GameTriggerConstant.TRIGGER_PUZZLE_CREATOR1);
                }
                else if (l_params[0] + "" == "btnLvlCreator2")
                {
                    guiManager.SetGuiState("gui_level_creator");
                    EventManager.DispatchTriggerEvent(this.ToString(), GameTriggerConstant.TRIGGER_PUZZLE_CREATOR2);
                }
                else
                {
					// Any other clicked name is treated as a level button.
					LevelChecker(l_params[0] + "");
				}

                // The button sound plays after every click, whichever branch ran.
                GameCoreWrapper.Instance.PlayGenericButton();
			}			
		}
	}
}

/*
 * Shows level-select set A, a grid of level buttons paged 20 at a time (levels 1–20, 21–40 and
 * 41–60), with each button's look taken from GetLevelStatus. Init and the next and previous
 * buttons all redraw through SetLevelIcon, which reads the static levelGroup, so the chosen page
 * survives leaving and re-entering the screen. A click on a level button is parsed into its number
 * and sent as a game-play trigger. The two creator buttons switch to the creator screen instead.
 */
using UnityEngine;
using System;


public class LevelSelectGuiState_A : StateMachine.State
{
    public const int LEVEL_GROUP1 = 1;
    public const int LEVEL_GROUP2 = 2;
    public const int LEVEL_GROUP3 = 3;

	/// <summary>
	/// Holds the current page, 1 to 3. Run only steps it within that range and ignores page clicks
	/// while it holds any other value, so it must already be 1, 2 or 3 for paging to work.
	/// </summary>
	public static int levelGroup= 0;

    public GuiManager guiManager;

    // Use this for initialization
    public override void Init(StateMachine p_machine)
    {
        // Important the StateMachine
        base.Init(p_machine);

        UIManager.GetInstance().enableAllGroups(false);
        UIManager.GetInstance().enableGroup("levelSelectUI_A", true);

        GuiManager.uiMainBg.active = false;
        GuiManager.uiLvlSelectBg.active = true;

        SetLevelIcon();
    }

    private void SetLevelIcon()
    {
        int l_firstLevel = 0;
        int l_lastLevel = 0;
        int k = 0;

        //Reset all level list.
		for (int n = 1; n <= LevelIdConstant.MAX_LEVEL ; n++)
		{
			((UIImage)UIManager.GetInstance().controls["levelSelectUI_A/imgFinLvl" + n]).visible = false;
            ((UIButton)UIManager.GetInstance().controls["levelSelectUI_A/btnLvl" + n]).visible = false;
		}

		// Every slot up to MAX_LEVEL was hidden just above, so slots outside the chosen page stay
		// hidden. A levelGroup outside 1–3 leaves the page buttons as they were.
		if (levelGroup == LEVEL_GROUP1)
        {
            l_firstLevel = 1;
            l_lastLevel = 20;
            ((UIButton)UIManager.GetInstance().controls["levelSelectUI_A/btnPrevSet"]).visible = false;
            ((UIButton)UIManager.GetInstance().controls["levelSelectUI_A/btnNextSet"]).visible = true;
        }
            
        else if (levelGroup == LEVEL_GROUP2)
        {
            l_firstLevel = 21;
            l_lastLevel = 40;
            ((UIButton)UIManager.GetInstance().controls["levelSelectUI_A/btnPrevSet"]).visible = true;
            ((UIButton)UIManager.GetInstance().controls["levelSelectUI_A/btnNextSet"]).visible = true;
        }
        else if (levelGroup == LEVEL_GROUP3)
        {
            l_firstLevel = 41;
            l_lastLevel = 60;
            ((UIButton)UIManager.GetInstance().controls["levelSelectUI_A/btnPrevSet"]).visible = true;
            ((UIButton)UIManager.GetInstance().controls["levelSelectUI_A/btnNextSet"]).visible = false;
        }

        for (k = l_firstLevel; k <= l_lastLevel; ++k)
        {
            // Status 0 shows the button disabled, 1 shows it enabled, and 2 shows it enabled with
            // the finished image; any other value leaves the slot hidden from the reset. For
            // example, level 23 at status 0 appears on page 2 as a visible but disabled button.
            switch (GameCoreWrapper.Instance.GetLevelStatus(k))
            {
                case 0:
                    ((UIImage)UIManager.GetInstance().controls["levelSelectUI_A/imgFinLvl" + k]).visible = false;
                    ((UIButton)UIManager.GetInstance().controls["levelSelectUI_A/btnLvl" + k]).visible = true;
                    ((UIButton)UIManager.GetInstance().controls["levelSelectUI_A/btnLvl" + k]).enabled = false;
                    break;

                case 1:
                    ((UIImage)UIManager.GetInstance().controls["levelSelectUI_A/imgFinLvl" + k]).visible = false;
                    ((UIButton)UIManager.GetInstance().controls["levelSelectUI_A/btnLvl" + k]).visible = true;
                    ((UIButton)UIManager.GetInstance().controls["levelSelectUI_A/btnLvl" + k]).enabled = true;
                    break;

                case 2:
                    ((UIImage)UIManager.GetInstance().controls["levelSelectUI_A/imgFinLvl" + k]).visible = true;
                    ((UIButton)UIManager.GetInstance().controls["levelSelectUI_A/btnLvl" + k]).visible = true;
                    ((UIButton)UIManager.GetInstance().controls["levelSelectUI_A/btnLvl" + k]).enabled = true;
                    break;
            }
			// With the flag set, statuses 0 and 1 both end up enabled, so a level at status 0
			// becomes clickable. Status 2 repeats the normal look, and other statuses stay hidden.
			if( GameCoreWrapper.IS_CHEAT_ENABLE)
			{
				switch (GameCoreWrapper.Instance.GetLevelStatus(k))
				{
					case 0:
					case 1:
						((UIImage)UIManager.GetInstance().controls["levelSelectUI_A/imgFinLvl" + k]).visible = false;
						((UIButton)UIManager.GetInstance().controls["levelSelectUI_A/btnLvl" + k]).visible = true;
						((UIButton)UIManager.GetInstance().controls["levelSelectUI_A/btnLvl" + k]).enabled = true;
						break;
					
					case 2:
						((UIImage)UIManager.GetInstance().controls["levelSelectUI_A/imgFinLvl" + k]).visible = true;
						((UIButton)UIManager.GetInstance().controls["levelSelectUI_A/btnLvl" + k]).visible = true;
						((UIButton)UIManager.GetInstance().controls["levelSelectUI_A/btnLvl" + k]).enabled = true;
						break;
				}
			}
        }
    }

    private void SetPuzzleLevel(int p_level)
    {
        guiManager.SetGuiState("gui_game_play");
        EventManager.DispatchTriggerEvent(ToString(), GameTriggerConstant.TRIGGER_GAME_PLAY, p_level);
    }

    /// <summary>
    /// Strips the "btnLvl" prefix and parses the rest, so "btnLvl23" starts level 23; a name that
    /// is not btnLvl followed by digits makes int.Parse throw FormatException.
    /// </summary>
    private void LevelChecker(string p_level)
    {
        //Intro Level
        // SetPuzzleLevel switches to the game-play screen first, then sends the level trigger with
        // the parsed number.
        SetPuzzleLevel(int.Parse(p_level.Replace("btnLvl", "")));
    }

    // Update is called once per frame
    public override void Run(int p_depth)
    {
        if (guiManager.mainGuiEvent != null)
        {
            // parse the event
            object[] l_params = guiManager.mainGuiEvent.param as object[];

            //Send button trigger event
            if (guiManager.mainGuiEvent.eventId == "click")
            {
                if (("" + l_params[0]) == "btnBackToMain")
                {
                    guiManager.SetGuiState("gui_main_menu");
                }
                else if (("" + l_params[0]) == "btnNextSet")
                {
                    // Next steps the page from 1 to 2 and from 2 to 3; Previous steps from 3 to 2
                    // and from 2 to 1. A click on the last or first page changes nothing, and
                    // SetLevelIcon hides the button that would go past the end.
                    if (levelGroup == LEVEL_GROUP1 )
                    {
						levelGroup = LEVEL_GROUP2;
						SetLevelIcon();
                    }
                    else if (levelGroup == LEVEL_GROUP2 )
					{
						levelGroup = LEVEL_GROUP3;
                        SetLevelIcon();
                    }
                    
                }
                else if (("" + l_params[0]) == "btnPrevSet")
                {
                    if (levelGroup == LEVEL_GROUP2 )
					{
						levelGroup = LEVEL_GROUP1;
                        SetLevelIcon();
                    }
                    else if (levelGroup == LEVEL_GROUP3 )
					{
						levelGroup = LEVEL_GROUP2;
                        SetLevelIcon();
                    }
                }
				else if (("" + l_params[0]) == "btnLvlCreator1")
                {
                    // Both creator buttons switch to the creator screen before dispatching their
                    // own trigger, then reach the button sound like every other click.
                    guiManager.SetGuiState("gui_level_creator");
                    EventManager.DispatchTriggerEvent(ToString(), GameTriggerConstant.TRIGGER_PUZZLE_CREATOR1);
                }
                else if (("" + l_params[0]) == "btnLvlCreator2")
                {
                    guiManager.SetGuiState("gui_level_creator");
                    EventManager.DispatchTriggerEvent(ToString(), GameTriggerConstant.TRIGGER_PUZZLE_CREATOR2);
                }
                else
                {
                    // Any click not matched above is treated as a level button.
                    LevelChecker("" + l_params[0]);
                }
                GameCoreWrapper.Instance.PlayGenericButton();
            }
        }
    }
}

/*
 * Shows level-select set B, the same paged grid as set A but over levels 1–50, in pages 1–20,
 * 21–40 and 41–50, with no creator buttons and no override for the cheat flag. Its static
 * levelGroup is separate from set A's, so each screen remembers its own page. Level clicks switch
 * to the game-play screen and then dispatch the level number, and Back returns to the stage-select
 * screen rather than the main menu.
 */
using UnityEngine;
using System;


public class LevelSelectGuiState_B : StateMachine.State
{
    public const int LEVEL_GROUP1 = 1;
    public const int LEVEL_GROUP2 = 2;
    public const int LEVEL_GROUP3 = 3;

	
	/// <summary>
	/// Holds the page, 1 to 3, and only the next and previous buttons step it; any other value
	/// makes those buttons do nothing.
	/// </summary>
	public static int levelGroup= 0;

    public GuiManager guiManager;

    // Use this for initialization
    public override void Init(StateMachine p_machine)
    {
        // Important the StateMachine
        base.Init(p_machine);

        UIManager.GetInstance().enableAllGroups(false);
        UIManager.GetInstance().enableGroup("levelSelectUI_B", true);

        GuiManager.uiMainBg.active = false;
        GuiManager.uiLvlSelectBg.active = true;

        SetLevelIcon();
    }

    private void SetLevelIcon()
    {
        // The reset below hides slots 1 to 50 with a fixed count that matches the last level on
        // the final page, so adding levels means raising both that bound and the page ranges.
        int l_firstLevel = 0;
        int l_lastLevel = 0;
        int k = 0;

        //Reset all level list.
		for (int n = 1; n <= 50 ; n++)
		{
			((UIImage)UIManager.GetInstance().controls["levelSelectUI_B/imgFinLvl" + n]).visible = false;
            ((UIButton)UIManager.GetInstance().controls["levelSelectUI_B/btnLvl" + n]).visible = false;
		}

		if (levelGroup == LEVEL_GROUP1)
        {
            l_firstLevel = 1;
            l_lastLevel = 20;
            ((UIButton)UIManager.GetInstance().controls["levelSelectUI_B/btnPrevSet"]).visible = false;
            ((UIButton)UIManager.GetInstance().controls["levelSelectUI_B/btnNextSet"]).visible = true;
        }
            
        else if (levelGroup == LEVEL_GROUP2)
        {
            l_firstLevel = 21;
            l_lastLevel = 40;
            ((UIButton)UIManager.GetInstance().controls["levelSelectUI_B/btnPrevSet"]).visible = true;
            ((UIButton)UIManager.GetInstance().controls["levelSelectUI_B/btnNextSet"]).visible = true;
        }
        else if (levelGroup == LEVEL_GROUP3)
        {
            // The last page holds only ten levels, 41 to 50, and hides Next.
            l_firstLevel = 41;
            l_lastLevel = 50;
            ((UIButton)UIManager.GetInstance().controls["levelSelectUI_B/btnPrevSet"]).visible = true;
            ((UIButton)UIManager.GetInstance().controls["levelSelectUI_B/btnNextSet"]).visible = false;
        }

        for (k = l_firstLevel; k <= l_lastLevel; ++k)
        {

            // Status 0 shows the button disabled, 1 enabled, and 2 enabled with the finished
            // image; other values leave the slot hidden. For example, level 45 at status 2 shows
            // on page 3 with its finished image and stays clickable.
            switch (GameCoreWrapper.Instance.GetLevelStatus(k))
            {

                case 0:
                    ((UIImage)UIManager.GetInstance().controls["levelSelectUI_B/imgFinLvl" + k]).visible = false;
                    ((UIButton)UIManager.GetInstance().controls["levelSelectUI_B/btnLvl" + k]).visible = true;
                    ((UIButton)UIManager.GetInstance().controls["levelSelectUI_B/btnLvl" + k]).enabled = false;
                    break;

                case 1:
                    ((UIImage)UIManager.GetInstance().controls["levelSelectUI_B/imgFinLvl" + k]).visible = false;
                    ((UIButton)UIManager.GetInstance().controls["levelSelectUI_B/btnLvl" + k]).visible = true;
                    ((UIButton)UIManager.GetInstance().controls["levelSelectUI_B/btnLvl" + k]).enabled = true;
                    break;

                case 2:
                    ((UIImage)UIManager.GetInstance().controls["levelSelectUI_B/imgFinLvl" + k]).visible = true;
                    ((UIButton)UIManager.GetInstance().controls["levelSelectUI_B/btnLvl" + k]).visible = true;
                    ((UIButton)UIManager.GetInstance().controls["levelSelectUI_B/btnLvl" + k]).enabled = true;
                    break;
            }
        }
    }

    private void SetPuzzleLevel(int p_level)
    {
        guiManager.SetGuiState("gui_game_play");
        EventManager.DispatchTriggerEvent(ToString(), GameTriggerConstant.TRIGGER_GAME_PLAY, p_level);
    }

    /// <summary>
    /// Turns "btnLvl7" into 7; a name that is not btnLvl followed by digits makes int.Parse throw
    /// FormatException, so every other button on this screen must be matched in Run first.
    /// </summary>
    private void LevelChecker(string p_level)
    {
        //Intro Level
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
                    // Back leads to the stage-select screen, unlike set A, which returns to the
                    // main menu.
                    guiManager.SetGuiState("gui_stage_select");
                }
                else if (("" + l_params[0]) == "btnNextSet")
                {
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

                else
                {
                    // Every click not matched above is taken as a level button and started through
                    // LevelChecker.
                    LevelChecker("" + l_params[0]);
                }
                GameCoreWrapper.Instance.PlayGenericButton();
            }
        }
    }
}

/*
 * Runs the level-creator screen, where two buttons swap places to switch between edit and test
 * modes, and each swap dispatches the matching trigger event. Init shows only levelCreatorUi and
 * may open the instruction popup once. Run handles clicks, and Init re-enables the buttons that
 * the instruction popup disabled.
 */
using UnityEngine;

public class LevelCreatorGuiState : StateMachine.State
{
    public GuiManager guiManager;
    public bool isFirstLoad;

    public override void Init(StateMachine p_machine)
    {
        // Important the StateMachine
        base.Init(p_machine);

        UIManager.GetInstance().enableAllGroups(false);
        UIManager.GetInstance().enableGroup("levelCreatorUi", true);

        GuiManager.uiMainBg.active = false;
        GuiManager.uiLvlSelectBg.active = false;

        // Enabling first lets the first-load branch below leave both buttons disabled behind the
        // popup.
        EnableAllBtns();

        if (isFirstLoad)
        {
            guiManager.SetPopupState("popup_intruction");
            DisableAllBtns();
            isFirstLoad = false;
        }

        int lvl = GameCoreWrapper.Instance.GetCurrentLevelProperties().currLvl;

        // Edit always starts hidden. The test button is made visible only when currLvl is -1 or
        // -2, and otherwise keeps whatever visibility it already had.
        UIManager.GetInstance().controls["levelCreatorUi/btnEditPuzzle"].visible = false;

        if (lvl.Equals(-1) || lvl.Equals(-2))
        {
            UIManager.GetInstance().controls["levelCreatorUi/btnTestPuzzle"].visible = true;
        }
    }

    /// <summary>
    /// Only the edit and test buttons are switched; the instruction and back buttons are left as
    /// they are.
    /// </summary>
    public void EnableAllBtns()
    {
        UIManager.GetInstance().controls["levelCreatorUi/btnEditPuzzle"].enabled = true;
        UIManager.GetInstance().controls["levelCreatorUi/btnTestPuzzle"].enabled = true;
    }

    public void DisableAllBtns()
    {
        UIManager.GetInstance().controls["levelCreatorUi/btnEditPuzzle"].enabled = false;
        UIManager.GetInstance().controls["levelCreatorUi/btnTestPuzzle"].enabled = false;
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
                switch (l_params[0].ToString())
                {
                    // Exactly one of the two buttons is visible after either click, so pressing
                    // Edit offers Test and pressing Test offers Edit.
                    case "btnEditPuzzle":
                        UIManager.GetInstance().controls["levelCreatorUi/btnEditPuzzle"].visible = false;
                        UIManager.GetInstance().controls["levelCreatorUi/btnTestPuzzle"].visible = true;
                        EventManager.DispatchTriggerEvent(ToString(), GameTriggerConstant.TRIGGER_CREATE_MODE);
                        break;

                    case "btnTestPuzzle":
                        UIManager.GetInstance().controls["levelCreatorUi/btnEditPuzzle"].visible = true;
                        UIManager.GetInstance().controls["levelCreatorUi/btnTestPuzzle"].visible = false;
                        EventManager.DispatchTriggerEvent(ToString(), GameTriggerConstant.TRIGGER_TEST_MODE);
                        break;

                    case "btnInstruction":
                        DisableAllBtns();
                        guiManager.SetPopupState("popup_intruction");
                        break;

                    //Back to lvl select
                    case "btnBackToLvlSelect":
                        // The exit trigger is dispatched before the screen switches to
                        // level-select set A.
                        EventManager.DispatchTriggerEvent(ToString(), GameTriggerConstant.TRIGGER_EXIT_GAME_PLAY);
                        guiManager.SetGuiState("gui_level_select_A");
                        break;
                }
                GameCoreWrapper.Instance.PlayGenericButton();
            }
        }
    }
}

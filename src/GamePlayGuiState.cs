/*
 * Drives the in-puzzle screen. Init shows only the gamePlayUi group and sets up the hint count,
 * the next-puzzle button and the two counter controls, and may open the instruction popup. Run
 * turns each click into a trigger event, a popup or a screen change, then checks a flag to play
 * the achievement banner. Most handlers that open a popup first call DisableAllBtns, and Init
 * turns the buttons back on each time the state is entered. isFirstLoad is read and cleared here
 * but never set to true in this class.
 */
using UnityEngine;

public class GamePlayGuiState : StateMachine.State
{
    /// <summary>
    /// Supplies the current click event and receives state and popup changes, so it must be
    /// assigned before Run is called.
    /// </summary>
    public GuiManager guiManager;
    /// <summary>
    /// When true, the next Init opens the instruction popup with the buttons disabled and clears
    /// the flag, so the popup appears once each time the flag is set; Retry and Next puzzle also
    /// clear it.
    /// </summary>
    public bool isFirstLoad;

    public override void Init(StateMachine p_machine)
    {
        // Important the StateMachine
        base.Init(p_machine);

        // Switching off every group before enabling gamePlayUi leaves this screen's controls as
        // the only active ones.
        UIManager.GetInstance().enableAllGroups(false);
        UIManager.GetInstance().enableGroup("gamePlayUi", true);

        GuiManager.uiMainBg.active = false;
        GuiManager.uiLvlSelectBg.active = false;

        // Enabling first lets the first-load branch below leave the buttons disabled behind the
        // popup; in the reverse order the buttons would stay live while the popup is open.
        EnableAllBtns();

        if (isFirstLoad)
        {
            guiManager.SetPopupState("popup_intruction");
            DisableAllBtns();
            isFirstLoad = false;
        }

        //Cheat Mode
        if (GameCoreWrapper.IS_CHEAT_ENABLE)
        {
            // With the flag on, both counter buttons and their labels are shown, filled with
            // Achievements.FailCtr and Achievements.SolvedCtr as text; with it off, all four are
            // hidden.
            UIManager.GetInstance().controls["gamePlayUi/btnCheat"].visible = true;
            ((UILabel)UIManager.GetInstance().controls["gamePlayUi/cheatTxt"]).visible = true;
            ((UILabel)UIManager.GetInstance().controls["gamePlayUi/cheatTxt"]).Value = "" + Achievements.FailCtr;
            ((UILabel)UIManager.GetInstance().controls["gamePlayUi/cheatTxt"]).alignment = UnityEngine.TextAnchor.UpperLeft;
            ((UILabel)UIManager.GetInstance().controls["gamePlayUi/cheatTxt"]).font = "defaultFont";
            ((UILabel)UIManager.GetInstance().controls["gamePlayUi/cheatTxt"]).fontColor = Color.white;   
		

			UIManager.GetInstance().controls["gamePlayUi/btnCheat1"].visible = true;
            ((UILabel)UIManager.GetInstance().controls["gamePlayUi/cheatTxt1"]).visible = true;
            ((UILabel)UIManager.GetInstance().controls["gamePlayUi/cheatTxt1"]).Value = "" + Achievements.SolvedCtr;
			((UILabel)UIManager.GetInstance().controls["gamePlayUi/cheatTxt1"]).alignment = UnityEngine.TextAnchor.UpperLeft;
			((UILabel)UIManager.GetInstance().controls["gamePlayUi/cheatTxt1"]).font = "defaultFont";
			((UILabel)UIManager.GetInstance().controls["gamePlayUi/cheatTxt1"]).fontColor = Color.white;  
        }
        else
        {
            UIManager.GetInstance().controls["gamePlayUi/btnCheat"].visible = false;
            ((UILabel)UIManager.GetInstance().controls["gamePlayUi/cheatTxt"]).visible = false;

            UIManager.GetInstance().controls["gamePlayUi/btnCheat1"].visible = false;
            ((UILabel)UIManager.GetInstance().controls["gamePlayUi/cheatTxt1"]).visible = false;
        }
		
		//Initialize UI Components Alignment
		((UILabel)UIManager.GetInstance().controls["gamePlayUi/achievementTxt"]).Value = Achievements.achievementTxt;
		((UILabel)UIManager.GetInstance().controls["gamePlayUi/achievementTxt"]).alignment = UnityEngine.TextAnchor.UpperLeft;
		((UILabel)UIManager.GetInstance().controls["gamePlayUi/achievementTxt"]).font = "defaultFont";
		((UILabel)UIManager.GetInstance().controls["gamePlayUi/achievementTxt"]).fontColor = Color.white;											
		
        //Hints
        if (GameCoreWrapper.Instance.GetAllHintQuantity() > 0)
        {
            ((UILabel)UIManager.GetInstance().controls["gamePlayUi/availableHintTxt"]).Value = "x" + GameCoreWrapper.Instance.GetAllHintQuantity();
            // With a count of 3 the label above reads "x3" and the hint button is shown; a count
            // of 0 or less clears the label and hides the button.
            UIManager.GetInstance().controls["gamePlayUi/btnShowHint"].visible = true;
        }
        else
        {
            ((UILabel)UIManager.GetInstance().controls["gamePlayUi/availableHintTxt"]).Value = "";
            UIManager.GetInstance().controls["gamePlayUi/btnShowHint"].visible = false;
        }
        ((UILabel)UIManager.GetInstance().controls["gamePlayUi/availableHintTxt"]).alignment = UnityEngine.TextAnchor.MiddleCenter;

        //Disable next puzzle btn if current lvl is MAX_LEVEL OR next lvl is locked.
        int lvl = GameCoreWrapper.Instance.GetCurrentLevelProperties().currLvl;
		
        // The button is hidden on the last level, or when the next level has status 0, the value
        // the level-select screens show as a disabled button. Because || short-circuits,
        // GetLevelStatus(MAX_LEVEL + 1) is never called. For example, on level 7 with level 8 at
        // status 0 the button is hidden, and with level 8 at status 1 it is shown.
        if (lvl == LevelIdConstant.MAX_LEVEL || GameCoreWrapper.Instance.GetLevelStatus(lvl + 1).Equals(0))
        {
            UIManager.GetInstance().controls["gamePlayUi/btnNextPuzzle"].visible = false;
        }
        else
        {
            UIManager.GetInstance().controls["gamePlayUi/btnNextPuzzle"].visible = true;
        }
    }

    /// <summary>
    /// Turns on the six toolbar buttons and draws the hint count label white; DisableAllBtns does
    /// the exact opposite and draws it black, so the two must list the same buttons.
    /// </summary>
    public void EnableAllBtns()
    {
        UIManager.GetInstance().controls["gamePlayUi/btnBackToLvlSelect"].enabled = true;
        UIManager.GetInstance().controls["gamePlayUi/btnShowHint"].enabled = true;
        UIManager.GetInstance().controls["gamePlayUi/btnRetry"].enabled = true;
        UIManager.GetInstance().controls["gamePlayUi/btnNextPuzzle"].enabled = true;
        UIManager.GetInstance().controls["gamePlayUi/btnInstruction"].enabled = true;
        UIManager.GetInstance().controls["gamePlayUi/btnFacebook"].enabled = true;
        ((UILabel)UIManager.GetInstance().controls["gamePlayUi/availableHintTxt"]).fontColor = Color.white;
    }

    public void DisableAllBtns()
    {
        UIManager.GetInstance().controls["gamePlayUi/btnBackToLvlSelect"].enabled = false;
        UIManager.GetInstance().controls["gamePlayUi/btnShowHint"].enabled = false;
        UIManager.GetInstance().controls["gamePlayUi/btnRetry"].enabled = false;
        UIManager.GetInstance().controls["gamePlayUi/btnNextPuzzle"].enabled = false;
        UIManager.GetInstance().controls["gamePlayUi/btnInstruction"].enabled = false;
        UIManager.GetInstance().controls["gamePlayUi/btnFacebook"].enabled = false;
        ((UILabel)UIManager.GetInstance().controls["gamePlayUi/availableHintTxt"]).fontColor = Color.black;
    }

    // Update is called once per frame
    public override void Run(int p_depth)
    {
        // mainGuiEvent is checked on every frame. A click must carry an object[] whose first
        // element is the button name, and every click, matched or not, ends with the generic
        // button sound.
        if (guiManager.mainGuiEvent != null)
        {
            // parse the event
            object[] l_params = guiManager.mainGuiEvent.param as object[];

            //Send button trigger event
            if (guiManager.mainGuiEvent.eventId == "click")
            {
                switch (l_params[0].ToString())
                {
                    //Back to lvl select
                    case "btnBackToLvlSelect":
                        EventManager.DispatchTriggerEvent(ToString(), GameTriggerConstant.TRIGGER_EXIT_GAME_PLAY);
                        guiManager.SetGuiState("gui_level_select_A");
                        break;

                    case "btnShowHint":
						// If the call returns true, the buttons are disabled and the hint popup
						// opens; if it returns false, the buy-hint popup opens with the buttons
						// still enabled.
						if(GameCoreWrapper.Instance.IsHintAvailableAndUse())
                        {
                            DisableAllBtns();
                            guiManager.SetPopupState("popup_showhint");
                        }
                        else
                        {
                            guiManager.SetPopupState("popup_buy_hint");
                        }

                        break;

                    // Resets the level and reopens the instruction popup as on a first load, but
                    // clears isFirstLoad here because Init does not run.
                    case "btnRetry":
                        EventManager.DispatchTriggerEvent(ToString(), GameTriggerConstant.TRIGGER_LEVEL_RESET);
                        guiManager.SetPopupState("popup_intruction");
                        DisableAllBtns();
                        isFirstLoad = false;
                        break;

                    // Only the trigger and the popup reset happen here. The hint count and
                    // next-puzzle visibility are set only in Init, so they keep their old values
                    // unless the state is entered again.
                    case "btnNextPuzzle":
                        EventManager.DispatchTriggerEvent(ToString(), GameTriggerConstant.TRIGGER_NEXT_LEVEL);
                        guiManager.SetPopupState("none");
                        isFirstLoad = false;
                        break;

                    case "btnBuyHint":
                        DisableAllBtns();
                        guiManager.SetPopupState("popup_buy_hint");
                        break;

                    case "btnInstruction":
                        DisableAllBtns();
                        guiManager.SetPopupState("popup_intruction");
                        break;
                    
                        // Facebook share
                    case "btnFacebook":
                        // Each click calls the share method and then updates the THE_PREACHER
                        // achievement.
                        GameCoreWrapper.ShareFacebook();
						Achievements.UpdateAchievement(Achievements.THE_PREACHER);
						
                        break;
                    
                        //Trainer and Achievement
                    case "btnCheat":
                        // Each counter button bumps its counter, rewrites its label from the new
                        // value, and stores 10 under the "hintids" preference, saving at once.
                        Achievements.UpdateFailCtr();
                        ((UILabel)UIManager.GetInstance().controls["gamePlayUi/cheatTxt"]).Value = "" +Achievements.FailCtr;
                        PlayerPrefs.SetInt("hintids",10);
                        PlayerPrefs.Save ();
                        break;
						
                    case "btnCheat1":
                        Achievements.UpdateSolvedCtr();
                        ((UILabel)UIManager.GetInstance().controls["gamePlayUi/cheatTxt1"]).Value = "" +Achievements.SolvedCtr;
						PlayerPrefs.SetInt("hintids",10);
						PlayerPrefs.Save ();
                        break;
                }
                GameCoreWrapper.Instance.PlayGenericButton();
            }
        }
        
		// This check runs on every frame, not only on clicks. Clearing isAchieveReady before the
		// label and both image animations play means the banner plays once each time the flag is
		// raised, with the unlock text and achievementTxt on two lines.
		if (Achievements.isAchieveReady == true) {
			//Achievements Trigger
		    Achievements.isAchieveReady = false;
			((UILabel)UIManager.GetInstance().controls["gamePlayUi/achievementTxt"]).animation.Play();
            ((UILabel)UIManager.GetInstance().controls["gamePlayUi/achievementTxt"]).Value = StringsConstant.achievementUnlockText + "\n" + Achievements.achievementTxt;   			
			((UIImage)UIManager.GetInstance().controls["gamePlayUi/ImgAchieveBg"]).animation.Play();								
			((UIImage)UIManager.GetInstance().controls["gamePlayUi/ImgAchieveUnlock"]).animation.Play();			
        }				
    }
}

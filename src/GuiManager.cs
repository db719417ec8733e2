/*
 * Drives every screen and popup with two StateMachine instances keyed by the string constants
 * below: mainGuiMachine for full screens and popUpMachine for popups, with DEFAULT_STATE meaning
 * nothing is shown in that machine. Awake bumps a launch counter, builds both machines and
 * subscribes to game triggers. Each frame, Update runs only one machine: the popup machine while a
 * popup is open, otherwise the screen machine. SetPopupState parks the screen machine and
 * SetGuiState parks the popup machine, while the statics currGuiState and isShowPopUp record what
 * is showing for other code.
 */
using UnityEngine;

public class GuiManager : MonoBehaviour 
{
	/**
	 * constant
	 */
	public const string GUI_MAIN_MENU 		= "gui_main_menu";
	/// <summary>
	/// Each GUI_ key is registered in mainGuiMachine by InitGuiMachine and is what SetGuiState
	/// expects.
	/// </summary>
	public const string GUI_LVL_SELECT_A 	= "gui_level_select_A";
	public const string GUI_LVL_SELECT_B 	= "gui_level_select_B";
	public const string GUI_ACHIEVEMENTS	= "gui_achievements";
	public const string GUI_STAGE_SELECT 	= "gui_stage_select";
	public const string GUI_GAME_PLAY		= "gui_game_play";
	public const string GUI_LEVEL_CREATOR 	= "gui_level_creator";
	
	/// <summary>
	/// Animation clips played on popupEffect: the level-clear popup uses the stage-OK clip, every
	/// other popup the fade-in.
	/// </summary>
	private const string POPUP_ANIM_FADEIN 	= "gui_fadeIn";
	private const string POPUP_ANIM_STAGE_OK	= "gui_fadeInStageOk";
		
	/// <summary>
	/// Each POPUP_ key is registered in popUpMachine by InitPopUpMachine and is what SetPopupState
	/// expects.
	/// </summary>
	public const string POPUP_EXIT			= "popup_exit";
	public const string POPUP_BUY_HINT		= "popup_buy_hint";
	public const string POPUP_SETTING 		= "popup_setting";
	public const string POPUP_LEVEL_CLEAR	= "popup_lvl_clear";
	public const string POPUP_INSTRUCTION	= "popup_intruction";
	public const string POPUP_FEEDBACK		= "popup_feedback";
	public const string POPUP_SHOWHINT		= "popup_showhint";
	public const string POPUP_INFO			= "popup_info";
	public const string POPUP_DLMOREAPPS	= "popup_dlmoreapps";
	public const string POPUP_RATE_APPS		= "popup_rateapp";
	
	/// <summary>
	/// Shared by both machines; Update compares each machine's current state against this entry to
	/// decide which one runs.
	/// </summary>
	public const string DEFAULT_STATE		= "none";
	
	/*************
	 * 			gui state
	 * *************/
	public StateMachine mainGuiMachine;
	public StateMachine popUpMachine;
	public UIEvent 		mainGuiEvent;
	public UIEvent		popupEvent;
	/// <summary>
	/// These are static so other scripts can reach them without a GuiManager reference;
	/// InitGuiMachine and InitPopUpMachine fill them.
	/// </summary>
	public static GameObject uiMainBg = null;
	public static GameObject uiLvlSelectBg = null;
	public static GameObject	popupEffect;
	/// <summary>
	/// Last screen chosen through SetGuiState, or the main menu at start; Update sends
	/// mainGuiMachine back here after a popup closes.
	/// </summary>
	public static string		currGuiState;
	public static bool			isShowPopUp				= false;


	//popup
	PopupExitState			m_popupExitState;
	PopupSettingsState		m_popupSettingsState;
	PopupBuyHintState		m_popupBuyhintState;
	PopupInstructionState	m_popupInstructionState;
	PopupLevelClearState	m_popupLevelClearState;
	PopupFeedbackState		m_popupFeedbackState;
	PopupShowHintState		m_popupShowHintState;
	PopupInfoState			m_popupInfoState;
	PopupDownloadMoreApps	m_popupDownloadMoreApps;
	PopupRateApp			m_popupRateApp;
	
	//gui
	MainMenuGuiState		m_mainMenuState;
	LevelSelectGuiState_A	m_levelSelectState_A;
	LevelSelectGuiState_B   m_levelSelectState_B;
	AchievementGuiState		m_achievementGuiState;
	StageSelectGuiState		m_stageSelectGuiState;
	GamePlayGuiState		m_gamePlayGuiState;
	LevelCreatorGuiState	m_levelCreatorGuiState;
	
	
	/// <summary>
	/// Each state gets this manager as a back-reference before being registered. isFirstLoad starts
	/// true for the gameplay and level-creator states, and TriggerListener sets the gameplay one
	/// back to true on TRIGGER_SHOW_INSTRUCTIONS.
	/// </summary>
	void InitGuiMachine()
	{
		//init
		m_mainMenuState 	= new MainMenuGuiState();
		m_mainMenuState.guiManager = this;
		
		m_levelSelectState_A 	= new LevelSelectGuiState_A();
		m_levelSelectState_A.guiManager = this;
		
		m_levelSelectState_B 	= new LevelSelectGuiState_B();
		m_levelSelectState_B.guiManager = this;
		
		m_achievementGuiState 	= new AchievementGuiState();
		m_achievementGuiState.guiManager = this;
		
		m_stageSelectGuiState 	= new StageSelectGuiState();
		m_stageSelectGuiState.guiManager = this;
		
		m_gamePlayGuiState		= new GamePlayGuiState();
		m_gamePlayGuiState.guiManager = this;
		m_gamePlayGuiState.isFirstLoad = true;
		
		m_levelCreatorGuiState	= new LevelCreatorGuiState();
		m_levelCreatorGuiState.guiManager = this;
		m_levelCreatorGuiState.isFirstLoad = true;
		
		mainGuiMachine = new StateMachine();
		mainGuiMachine.Add(GUI_MAIN_MENU, m_mainMenuState);
		mainGuiMachine.Add(GUI_STAGE_SELECT, m_stageSelectGuiState);
		mainGuiMachine.Add(GUI_LVL_SELECT_A, m_levelSelectState_A);
		mainGuiMachine.Add(GUI_LVL_SELECT_B, m_levelSelectState_B);
		mainGuiMachine.Add(GUI_ACHIEVEMENTS, m_achievementGuiState);
		mainGuiMachine.Add(GUI_GAME_PLAY, m_gamePlayGuiState);
		mainGuiMachine.Add(GUI_LEVEL_CREATOR, m_levelCreatorGuiState);

		mainGuiMachine.GoToState(GUI_MAIN_MENU);
		currGuiState = GUI_MAIN_MENU;
		// Both background objects must exist in the scene when this runs; if Find returns null,
		// the .gameObject access throws.
		uiMainBg=GameObject.Find ("UiMainBg").gameObject;
		uiLvlSelectBg=GameObject.Find ("UiLvlSelectBg").gameObject;
		// Both level-select screens start at group 1 on every launch.
		LevelSelectGuiState_A.levelGroup = 1;
		LevelSelectGuiState_B.levelGroup = 1;
	}
	
	/// <summary>
	/// Starts with no popup, and the shared popup effect object is hidden until SetPopupState shows
	/// it.
	/// </summary>
	void InitPopUpMachine()
	{
		//init
		m_popupExitState 	= new PopupExitState();
		m_popupExitState.guiManager = this;
		
		m_popupSettingsState = new PopupSettingsState();
		m_popupSettingsState.guiManager = this;
		
		m_popupBuyhintState	= new PopupBuyHintState();
		m_popupBuyhintState.guiManager = this;
		
		m_popupInstructionState = new PopupInstructionState();
		m_popupInstructionState.guiManager = this;
		
		m_popupLevelClearState = new PopupLevelClearState();
		m_popupLevelClearState.guiManager = this;
		
		m_popupFeedbackState = new PopupFeedbackState();
		m_popupFeedbackState.guiManager = this;
		
		m_popupShowHintState = new PopupShowHintState();
		m_popupShowHintState.guiManager = this;
	

		m_popupInfoState = new PopupInfoState();
		m_popupInfoState.guiManager = this;
		
		m_popupDownloadMoreApps = new PopupDownloadMoreApps();
		m_popupDownloadMoreApps.guiManager = this;
		
		m_popupRateApp = new PopupRateApp();
		m_popupRateApp.guiManager = this;
		
		popUpMachine = new StateMachine();
		popUpMachine.Add(POPUP_EXIT, m_popupExitState);
		popUpMachine.Add(POPUP_SETTING, m_popupSettingsState);
		popUpMachine.Add(POPUP_BUY_HINT, m_popupBuyhintState);
		popUpMachine.Add(POPUP_INSTRUCTION, m_popupInstructionState);
		popUpMachine.Add(POPUP_LEVEL_CLEAR, m_popupLevelClearState);
		popUpMachine.Add(POPUP_FEEDBACK, m_popupFeedbackState);
		popUpMachine.Add(POPUP_SHOWHINT, m_popupShowHintState);
		popUpMachine.Add(POPUP_INFO, m_popupInfoState);
		popUpMachine.Add(POPUP_DLMOREAPPS, m_popupDownloadMoreApps);
		popUpMachine.Add(POPUP_RATE_APPS, m_popupRateApp);
		
		popUpMachine.GoToState(DEFAULT_STATE);
		popupEffect = GameObject.Find("UiPopupEffect").gameObject;
		popupEffect.active = false;
		
	}
	

	/// <summary>
	/// AppLoadCtr++ reads the stored count, adds one and saves it, so it counts launches across
	/// sessions. The machines are built before the listener is added because TriggerListener uses
	/// m_gamePlayGuiState and popupEffect.
	/// </summary>
	void Awake()
	{
		//this is the first time entering the app
		GameCoreWrapper.AppLoadCtr++;
		
		InitGuiMachine();
		InitPopUpMachine();
		
		//Profile the events that would happen in UI
		EventManager.AddTriggerListener(TriggerListener);
		
		GameHall.GetInstance();
		GameHall.setDebugLevel(GameHall.DEBUGLVL_RELEASE);
		GameHall.setGameId(GameCoreWrapper.GAME_ID);
	}
	
	/// <summary>
	/// Reacts to four trigger IDs and ignores the rest. TRIGGER_LEVEL_RESULT must carry a bool and
	/// only true opens the level-clear popup, after gameplay buttons are disabled.
	/// TRIGGER_UNLOCK_ACHIEVEMENT must carry an int index into StringsConstant.achievementText; a
	/// non-int or out-of-range value throws.
	/// </summary>
	void TriggerListener(string p_callerName, EventObject p_event)
	{
		switch (p_event.ID)
		{
			case GameTriggerConstant.TRIGGER_LEVEL_RESULT:
				if((bool)p_event.data)// indicate the level is cleared
				{
					m_gamePlayGuiState.DisableAllBtns();
					SetPopupState(POPUP_LEVEL_CLEAR);
				}
				break;
			case GameTriggerConstant.TRIGGER_SHOW_INSTRUCTIONS:
				m_gamePlayGuiState.isFirstLoad = true;
				break;
			case GameTriggerConstant.TRIGGER_SHOW_RATE_APP:
				SetPopupState(POPUP_RATE_APPS);
				break;
			case GameTriggerConstant.TRIGGER_UNLOCK_ACHIEVEMENT:
				Achievements.isAchieveReady = true;
				Achievements.achievementTxt = StringsConstant.achievementText[(int)p_event.data];
				break;
		}
	}
	
	// Create event based on GUI interactions every frame
	void Update() 
	{
		// Both events are refreshed before either machine runs, so a state reads this frame's UI
		// input.
		mainGuiEvent = UIManager.GetInstance().getEvent(); 
		popupEvent	= UIManager.GetInstance().getEvent();
		
		// SetPopupState leaves mainGuiMachine on DEFAULT_STATE, so once the popup closes it is
		// moved back to currGuiState here before running.
		if(popUpMachine.GetCurrentState() == popUpMachine[DEFAULT_STATE])
		{
			if(mainGuiMachine.GetCurrentState() == mainGuiMachine[DEFAULT_STATE])
			{
				mainGuiMachine.GoToState(currGuiState);
			}
			mainGuiMachine.Run();
		}
		else
		{
			popUpMachine.Run();
		}
		
		//back button
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// With no popup open, back on the main menu asks to exit, on level select A/B or
			// achievements returns to the main menu, and on gameplay leaves the level for level
			// select A; other screens ignore it.
			if(popUpMachine.GetCurrentState() == popUpMachine[DEFAULT_STATE])
			{
				if(mainGuiMachine.GetCurrentState() == mainGuiMachine[GUI_MAIN_MENU])
				{
					m_mainMenuState.DisableAllBtns();
					SetPopupState(POPUP_EXIT);
				}
				else if(mainGuiMachine.GetCurrentState() == mainGuiMachine[GUI_LVL_SELECT_A] || mainGuiMachine.GetCurrentState() == mainGuiMachine[GUI_ACHIEVEMENTS] || mainGuiMachine.GetCurrentState() == mainGuiMachine[GUI_LVL_SELECT_B])
				{
					SetGuiState(GUI_MAIN_MENU);
				}
				else if(mainGuiMachine.GetCurrentState() == mainGuiMachine[GUI_GAME_PLAY])
				{
					EventManager.DispatchTriggerEvent(this.ToString(), GameTriggerConstant.TRIGGER_EXIT_GAME_PLAY);
					SetGuiState(GUI_LVL_SELECT_A);
				}
			}
			else if(popUpMachine.GetCurrentState() == popUpMachine[POPUP_LEVEL_CLEAR])
			{
				// Back on the level-clear popup leaves the level the same way back from gameplay
				// does, then closes the popup.
				EventManager.DispatchTriggerEvent(this.ToString(), GameTriggerConstant.TRIGGER_EXIT_GAME_PLAY);
				SetGuiState(GUI_LVL_SELECT_A);
				SetPopupState(DEFAULT_STATE);
			}
			else
			{
				SetPopupState(DEFAULT_STATE);
			}
		}
	}
	
	/**
	 * Change screen
	 */
	public void SetGuiState(string p_state)
	{
		// Only the popup machine is reset here; popupEffect and isShowPopUp are left as they were.
		mainGuiMachine.GoToState(p_state);
		popUpMachine.GoToState(DEFAULT_STATE);
		currGuiState = p_state;
	
	}
	
	/**
	 * Set popup to display 
	 */
	public void SetPopupState(string p_state)
	{
		// A popup key shows popupEffect with its clip and sets isShowPopUp; DEFAULT_STATE hides
		// the effect and clears the flag.
		if(p_state != DEFAULT_STATE)
		{
			popupEffect.active=true;
			if(p_state==POPUP_LEVEL_CLEAR)
			{
				popupEffect.animation.Play(POPUP_ANIM_STAGE_OK);
			}
			else
			{
				popupEffect.animation.Play(POPUP_ANIM_FADEIN);
			}
			isShowPopUp = true;
		}
		else
		{
			popupEffect.active = false;			
			isShowPopUp = false;
		}
		// The screen machine is parked even when closing a popup; Update restores currGuiState on
		// the next frame.
		mainGuiMachine.GoToState(DEFAULT_STATE);
		popUpMachine.GoToState(p_state);
	}
}

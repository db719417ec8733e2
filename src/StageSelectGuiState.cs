/// <summary>
/// Stage select gui state.
/// </summary>
public class StageSelectGuiState : StateMachine.State 
{
	/// <summary>
	/// GuiManager whose main GUI event Run polls and whose GUI state it switches.
	/// </summary>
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
		// Every group is hidden first, so only the stage select UI is shown, with the main
		// background on and the level select background off.
		UIManager.GetInstance().enableAllGroups(false);
		UIManager.GetInstance().enableGroup("stageSelectUI", true);
		
		GuiManager.uiMainBg.active = true;
		GuiManager.uiLvlSelectBg.active = false;
		
		EnableAllBtns();
        // Stage 2 is disabled after EnableAllBtns on every entry. Neither EnableAllBtns nor
        // DisableAllBtns touches it, so it stays off.
        UIManager.GetInstance().controls["stageSelectUI/btnStage2"].enabled = false;
	}

    public void EnableAllBtns()
    {
        UIManager.GetInstance().controls["stageSelectUI/btnBack"].enabled = true;
        UIManager.GetInstance().controls["stageSelectUI/btnStage1"].enabled = true;
    }

    public void DisableAllBtns()
    {
        UIManager.GetInstance().controls["stageSelectUI/btnBack"].enabled = false;
        UIManager.GetInstance().controls["stageSelectUI/btnStage1"].enabled = false;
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
			object[] evArgs = guiManager.mainGuiEvent.param as object[];
			if (guiManager.mainGuiEvent.eventId == "click")
			{	
				// Back returns to the main menu and stage 1 opens level select A. Every click
				// event, matched or not, then plays the button sound.
				switch (evArgs[0].ToString())
				{
				case "btnBack":
						guiManager.SetGuiState("gui_main_menu");
						break;
				case "btnStage1":
						guiManager.SetGuiState("gui_level_select_A");
						break;
					default:
						break;
				}
								
				GameCoreWrapper.Instance.PlayGenericButton();
			}
		}
	}
}

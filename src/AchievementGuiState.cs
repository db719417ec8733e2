using UnityEngine;

/// <summary>
/// Screen state for the achievement pages, which split the list into two pages shown one at a time.
/// </summary>
public class AchievementGuiState : StateMachine.State
{
    private const int ACHIEVE_GROUP1 = 1;
    private const int ACHIEVE_GROUP2 = 2;

	/// <summary>
	/// Static, so the current page survives while the state object is replaced; Init always resets
	/// it to the first page.
	/// </summary>
	public static int achievementGroup = 0;

    public GuiManager guiManager;

	// Achievement Variables
	private Texture m_achieveUnlockTexture;
	private Texture m_achievelockTexture;
	// End Achievement Variables
	
	// Use this for initialization
	public override void Init(StateMachine p_machine)
	{
		// Important the StateMachine
		base.Init(p_machine);

        // All groups are switched off first so only this screen's controls stay active.
        UIManager.GetInstance().enableAllGroups(false);
        UIManager.GetInstance().enableGroup("AchievementsUi", true);

		// Achievement initialization/loading
		m_achieveUnlockTexture = (Texture)Resources.Load ("textures/achieveUnlock");
		m_achievelockTexture = (Texture)Resources.Load ("textures/achieveLock");
		//End Achievement initialization/loading
		
        GuiManager.uiMainBg.active = false;
        GuiManager.uiLvlSelectBg.active = true;

        //set Achievement group;
        achievementGroup = ACHIEVE_GROUP1;

		// The strings must be set up before the icons: that setup hides every slot, and
		// SetAchievementIcon then reveals only the current page.
		InitAchievementStrings ();
        SetAchievementIcon();
	}

    /// <summary>
    /// Shows the slots l_first..l_last inclusive for the current page: page 1 shows 0..5 (six
    /// slots), page 2 shows 6..10 (five slots).
    /// </summary>
    private void SetAchievementIcon()
    {
        int i = 0;
        int l_first = 0;
        int l_last = 0;

		// If achievementGroup is neither page, l_first and l_last both stay 0, so only slot 0 is
		// shown and the page buttons keep their previous visibility.
		if (achievementGroup == ACHIEVE_GROUP1) 
		{
			
			l_first = 0;
			l_last = 5;
            ((UIButton)UIManager.GetInstance().controls["AchievementsUi/btnPrevSet"]).visible = false;
            ((UIButton)UIManager.GetInstance().controls["AchievementsUi/btnNextSet"]).visible = true;
		} 
        else if (achievementGroup == ACHIEVE_GROUP2) 
		{
			l_first = 6;
            l_last = 10;
            ((UIButton)UIManager.GetInstance().controls["AchievementsUi/btnPrevSet"]).visible = true;
            ((UIButton)UIManager.GetInstance().controls["AchievementsUi/btnNextSet"]).visible = false;
		} 
        //Reset all achievement list.
        for (i = 0; i < Achievements.MAX_ACHIEVEMENT; ++i)
        {
            ((UIImage)UIManager.GetInstance().controls["AchievementsUi/achieve" + i]).visible = false;
            ((UILabel)UIManager.GetInstance().controls["AchievementsUi/achieveLbl" + i]).enabled = false;
            ((UILabel)UIManager.GetInstance().controls["AchievementsUi/achieveDesc" + i]).enabled = false;    
		}

        // Both bounds are inclusive, so l_last must be below MAX_ACHIEVEMENT and below the lengths
        // of the text, description and icon arrays.
        for (i = l_first; i <= l_last; ++i)
        {
			((UILabel)UIManager.GetInstance().controls["AchievementsUi/achieveLbl" + i]).enabled = true;
			((UILabel)UIManager.GetInstance().controls["AchievementsUi/achieveDesc" + i]).enabled = true;
			((UIImage)UIManager.GetInstance().controls["AchievementsUi/achieve" + i]).visible = true;
			//Achievement Title and Description
			((UILabel)UIManager.GetInstance().controls["AchievementsUi/achieveLbl" + i]).Value = StringsConstant.achievementText[i];
			((UILabel)UIManager.GetInstance().controls["AchievementsUi/achieveDesc" + i]).Value = StringsConstant.achievementDesc[i];

			// An unlocked achievement shows its own icon; a locked one shows the locked icon at
			// the same index.
			if (Achievements.AchievementsList[i] ) 
			{
				((UIImage)UIManager.GetInstance().controls["AchievementsUi/achieve" + i]).Value =  Achievements.achieveIcons[i];
			} 
			else 
			{
				((UIImage)UIManager.GetInstance().controls["AchievementsUi/achieve" + i]).Value =  Achievements.lockAchieveIcons[i];
			}
		}
	}		

	//---- Initialize achievement labels and desc alignment
	private void InitAchievementStrings()
	{
		// Styles every slot once and leaves it hidden; SetAchievementIcon decides which ones are
		// visible.
		for (int i = 0; i < Achievements.MAX_ACHIEVEMENT; ++i) 
		{
			((UIImage)UIManager.GetInstance().controls["AchievementsUi/achieve" + i]).visible = false;
			((UILabel)UIManager.GetInstance().controls["AchievementsUi/achieveLbl" + i]).enabled = false;
			((UILabel)UIManager.GetInstance().controls["AchievementsUi/achieveLbl" + i]).alignment = UnityEngine.TextAnchor.UpperLeft;
			((UILabel)UIManager.GetInstance().controls["AchievementsUi/achieveLbl" + i]).font = "defaultFont";
			((UILabel)UIManager.GetInstance().controls["AchievementsUi/achieveLbl" + i]).fontColor = Color.white;
			
			((UILabel)UIManager.GetInstance().controls["AchievementsUi/achieveDesc" + i]).enabled = false;
			((UILabel)UIManager.GetInstance().controls["AchievementsUi/achieveDesc" + i]).alignment = UnityEngine.TextAnchor.UpperLeft;
			((UILabel)UIManager.GetInstance().controls["AchievementsUi/achieveDesc" + i]).font = "feedbackFont";	
			((UILabel)UIManager.GetInstance().controls["AchievementsUi/achieveDesc" + i]).fontColor = Color.white;
		}
	}
		
    // Update is called once per frame
    public override void Run(int p_depth)
    {
        // No event this frame means nothing to handle.
        if (guiManager.mainGuiEvent != null)
        {
            // parse the event
            object[] l_params = guiManager.mainGuiEvent.param as object[];

            //Send button trigger event
            if (guiManager.mainGuiEvent.eventId == "click")
            {
                // The "" + prefix turns the first parameter into a string, so a null value
                // compares as empty and does not throw.
                if (("" + l_params[0]) == "btnBackToMain")
                {
                    guiManager.SetGuiState("gui_main_menu");
                }
                else if (("" + l_params[0]) == "btnNextSet")
                {  
                    // The next-page button only moves from page 1 to page 2; on page 2 the click
                    // does nothing but play the button sound.
                    if (achievementGroup == ACHIEVE_GROUP1)
                    {
                        achievementGroup = ACHIEVE_GROUP2;
                        SetAchievementIcon();
                    }
                }
                else if (("" + l_params[0]) == "btnPrevSet")
                {
                    if (achievementGroup == ACHIEVE_GROUP2)
                    {
                        achievementGroup = ACHIEVE_GROUP1;
                        SetAchievementIcon();
                    }
                }
                // The button sound plays for every click, including names that match no branch.
                GameCoreWrapper.Instance.PlayGenericButton();
            }
        }
    }
}

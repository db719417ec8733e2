/*
 * Shows the instruction text for the current puzzle level. Init turns the current level into an
 * array index and chooses between the create-a-puzzle message and an entry of
 * StringsConstant.puzzleInstruction. It then styles the label and initialises it. Run clears the
 * popup state and hides the group when exit is clicked.
 */
using UnityEngine;

/// <summary>
/// Popup instruction state.
/// </summary>
public class PopupInstructionState : StateMachine.State {

	private const string PP_GROUP_ID = "instructionPopup";
	
	public GuiManager guiManager;

	/// <summary>
	/// Init.
	/// </summary>
	/// <param name='p_machine'>
	/// P_machine.
	/// </param>
	public override void Init (StateMachine p_machine)
	{
        // Subtracting one makes currLvl an index: level 5 gives index 4, and so
        // puzzleInstruction[4]. The level is read before base.Init runs.
        int currentLevel = GameCoreWrapper.Instance.GetCurrentLevelProperties().currLvl - 1;
		
		base.Init (p_machine);
		// The label is first blanked to two spaces and then overwritten by one of the branches
		// below.
		UIManager.GetInstance().enableGroup(PopupInstructionState .PP_GROUP_ID, true);
		(UIManager.GetInstance().controls["instructionPopup/instructTxt"] as UILabel).Value = "  ";

        // A negative index means there is no puzzle level to describe. For example, currLvl 0
        // gives -1 and shows the create-a-puzzle message. Any other index must lie within
        // puzzleInstruction, or the lookup throws.
        if (currentLevel < 0)
        {
            (UIManager.GetInstance().controls["instructionPopup/instructTxt"] as UILabel).Value = StringsConstant.CREATE_A_PUZZLE_MSG1;
        }
        else
        {
            (UIManager.GetInstance().controls["instructionPopup/instructTxt"] as UILabel).Value = StringsConstant.puzzleInstruction[currentLevel];
        }
        (UIManager.GetInstance().controls["instructionPopup/instructTxt"] as UILabel).alignment = TextAnchor.MiddleCenter;
		(UIManager.GetInstance().controls["instructionPopup/instructTxt"] as UILabel).font = "defaultFont";
		(UIManager.GetInstance().controls["instructionPopup/instructTxt"] as UILabel).fontColor = Color.white;
		(UIManager.GetInstance().controls["instructionPopup/instructTxt"] as UILabel).InitLabel();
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
						guiManager.SetPopupState("none");
						UIManager.GetInstance().enableGroup(PopupInstructionState .PP_GROUP_ID, false);
						break;
					default:
						break;
				}
								
				GameCoreWrapper.Instance.PlayGenericButton();
			}
		}
	}
}

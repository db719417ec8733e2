/*
 * Shows the hint-purchase popup and turns its button clicks into purchase trigger events. Init
 * enables the popup's UI group. On a tick with a main GUI event, Run reads the popup event and,
 * for each of the three pack buttons, dispatches TRIGGER_BUY_HINTS carrying that pack's
 * identifier. The exit button clears the popup state and hides the group.
 */
using UnityEngine;

/// <summary>
/// Popup buy hint state.
/// </summary>
public class PopupBuyHintState : StateMachine.State {

	/// <summary>
	/// UI group shown in Init and hidden again on exit.
	/// </summary>
	private const string PP_GROUP_ID = "buyHintPopup";
	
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
		UIManager.GetInstance().enableGroup(PopupBuyHintState.PP_GROUP_ID, true);
		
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
				case "btnBuyPack1Hints":
						// The third argument names the pack. The purchase itself is left to
						// whatever listens for TRIGGER_BUY_HINTS.
						EventManager.DispatchTriggerEvent(this.ToString(), GameTriggerConstant.TRIGGER_BUY_HINTS, "matchstick_buy_5_hints");
						// The achievement is updated only while the cheat flag is set, and each
						// pack has its own achievement. Otherwise only the trigger is sent.
						if (GameCoreWrapper.IS_CHEAT_ENABLE)
						{
							Achievements.UpdateAchievement(Achievements.THE_WIZARD);
						}
						break;
				case "btnBuyPack2Hints":
						EventManager.DispatchTriggerEvent(this.ToString(), GameTriggerConstant.TRIGGER_BUY_HINTS, "matchstick_buy_10_hints");
						if (GameCoreWrapper.IS_CHEAT_ENABLE)
						{
							Achievements.UpdateAchievement(Achievements.THE_FREAK);
						}
						break;
				case "btnBuyPack3Hints":
						EventManager.DispatchTriggerEvent(this.ToString(), GameTriggerConstant.TRIGGER_BUY_HINTS, "matchstick_buy_25_hints");
						if (GameCoreWrapper.IS_CHEAT_ENABLE)
						{
							Achievements.UpdateAchievement(Achievements.THE_GIFTED);
						}
						break;						
				case "btnExit":
						// The active popup is set to "none", and the group is then hidden
						// explicitly.
						guiManager.SetPopupState("none");
						UIManager.GetInstance().enableGroup(PopupBuyHintState.PP_GROUP_ID, false);
						break;
					default:
						break;
				}
								
				GameCoreWrapper.Instance.PlayGenericButton();
			}
		}
	}
}

/*
 * State that shows the hint popup for the current level and waits for its exit button. Init
 * enables the group, loads the hint texture named after the level number and shifts the image
 * horizontally for some levels. Run hides the group on exit, clears the popup state and dispatches
 * a level reset.
 */
using UnityEngine;

public class PopupShowHintState : StateMachine.State
{
	private const string PP_GROUP_ID = "showHintPopup";
	
	public GuiManager guiManager;
	
	// ----- reused to prevent garbage collection ----- //
	private Vector3 m_recycleVector = new Vector3();
	
	
	
	public override void Init(StateMachine p_machine)
	{
		m_recycleVector = new Vector3();
		// currLvl is one-based and is appended to the texture path, so level 5 loads
		// "textures/Hints/hint_5".
		int currLvl = GameCoreWrapper.Instance.GetCurrentLevelProperties().currLvl;
		
		base.Init(p_machine);
		UIManager.GetInstance().enableGroup(PP_GROUP_ID, true);
		
		// set hint texture 
		((UIImage)(UIManager.GetInstance().controls["showHintPopup/imgHint"])).Value = (Texture)Resources.Load("textures/Hints/hint_" + currLvl);

		// positioning of the tutorial texture
		Transform hintImg = ((UIImage)(UIManager.GetInstance().controls["showHintPopup/imgHint"])).transform;
		// Only the listed levels get a custom x. The default writes 0, so an offset left from an
		// earlier level is cleared, while y and z are kept.
		switch(GameCoreWrapper.Instance.GetCurrentLevelProperties().currLvl)
		{
			case 2:
				hintImg.position = RecycledVector(-0.06749015f, hintImg.position.y, hintImg.position.z);
				break;
			
			case 3:
				hintImg.position = RecycledVector(-0.006563924f, hintImg.position.y, hintImg.position.z);
				break;
			
			case 4:
				hintImg.position = RecycledVector(0.1339196f, hintImg.position.y, hintImg.position.z);
				break;
				
			case 8:
				hintImg.position = RecycledVector(-0.04873607f, hintImg.position.y, hintImg.position.z);
				break;
				
			case 10:
				hintImg.position = RecycledVector(-0.1868147f, hintImg.position.y, hintImg.position.z);
				break;
			
			case 11:
				hintImg.position = RecycledVector(0.1339934f, hintImg.position.y, hintImg.position.z);
				break;
			
			case 13:
				hintImg.position = RecycledVector(-0.1114559f, hintImg.position.y, hintImg.position.z);
				break;
					
			case 24:
				hintImg.position = RecycledVector(0.05182646f, hintImg.position.y, hintImg.position.z);
				break;
			
			default:
				hintImg.position = RecycledVector(0f, hintImg.position.y, hintImg.position.z);
				break;
		}
	}
	
	public override void Run(int p_depth)
	{
		if(guiManager.mainGuiEvent != null)
		{
			object[] paramArray = guiManager.popupEvent.param as object[];
			if(guiManager.popupEvent.eventId == "click")
			{
				switch(paramArray[0].ToString())
				{
					case "btnExit":
						UIManager.GetInstance().enableGroup(PP_GROUP_ID, false);
						guiManager.SetPopupState("none");
						EventManager.DispatchTriggerEvent(ToString(), GameTriggerConstant.TRIGGER_LEVEL_RESET);
						break;
						
					default:
						break;
				}
				// Runs for every click, including button names the switch ignores.
				GameCoreWrapper.Instance.PlayGenericButton();
			}
		}
	}
	
	/// <summary>
	/// Vector3 is a struct, so the caller gets a copy, and later calls do not move an image that is
	/// already positioned.
	/// </summary>
	private Vector3 RecycledVector(float p_x, float p_y, float p_z)
	{
		m_recycleVector.x = p_x;
		m_recycleVector.y = p_y;
		m_recycleVector.z = p_z;
		return m_recycleVector;
	}
}

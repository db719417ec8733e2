/*
 * Shows the settings popup with two toggle buttons, background music and sound effects, whose
 * images follow the audio state. Init loads four textures (on, off and a pressed variant of each),
 * shows the group, and calls CheckSfx and CheckBgm to paint both buttons. A toggle click flips the
 * setting through GameCoreWrapper, then re-reads the state and repaints that button. The image
 * therefore follows what the core reports, not a local flag. Exit clears the popup state and hides
 * the group.
 */
using UnityEngine;

/// <summary>
/// Popup settings state.
/// </summary>
public class PopupSettingsState : StateMachine.State {

	private const string PP_GROUP_ID = "settingsPopup";

    /// <summary>
    /// Shared by both buttons. They are only set in Init, so CheckSfx and CheckBgm must not run
    /// before Init, or the buttons receive null textures.
    /// </summary>
    private Texture m_textureOn;
    private Texture m_textureOff; 
    private Texture m_textureHitOn;
    private Texture m_textureHitOff; 

    public GuiManager guiManager;

    /// <summary>
    /// Reads CheckStatSFX: true gives the on set and false gives the off set. The normal, hit and
    /// displayed textures of the effects button are all set from that one set.
    /// </summary>
    public void CheckSfx()
    {
        if (GameCoreWrapper.Instance.CheckStatSFX() == true)
        {
        	(UIManager.GetInstance().controls["settingsPopup/btnSfx"] as UIButton).normalState = m_textureOn;
            (UIManager.GetInstance().controls["settingsPopup/btnSfx"] as UIButton).hitState = m_textureHitOn;
            (UIManager.GetInstance().controls["settingsPopup/btnSfx"] as UIButton).Display = m_textureOn;
        }
        else
        {
        	(UIManager.GetInstance().controls["settingsPopup/btnSfx"] as UIButton).normalState = m_textureOff;
            (UIManager.GetInstance().controls["settingsPopup/btnSfx"] as UIButton).hitState = m_textureHitOff;
            (UIManager.GetInstance().controls["settingsPopup/btnSfx"] as UIButton).Display = m_textureOff;
        }
    }

    /// <summary>
    /// Same as CheckSfx for the music button, driven by CheckStatBGM.
    /// </summary>
    public void CheckBgm()
    {
        if (GameCoreWrapper.Instance.CheckStatBGM() == true) 
        {
        	(UIManager.GetInstance().controls["settingsPopup/btnBgm"] as UIButton).normalState = m_textureOn;
            (UIManager.GetInstance().controls["settingsPopup/btnBgm"] as UIButton).hitState = m_textureHitOn;
            (UIManager.GetInstance().controls["settingsPopup/btnBgm"] as UIButton).Display = m_textureOn;
        }
        else
        {
        	(UIManager.GetInstance().controls["settingsPopup/btnBgm"] as UIButton).normalState = m_textureOff;
            (UIManager.GetInstance().controls["settingsPopup/btnBgm"] as UIButton).hitState = m_textureHitOff;
            (UIManager.GetInstance().controls["settingsPopup/btnBgm"] as UIButton).Display = m_textureOff;
        }
    }

    /// <summary>
    /// Init.
    /// </summary>
    /// <param name='p_machine'>
    /// P_machine.
    /// </param>
    public override void Init (StateMachine p_machine)
	{
        // Loaded on every Init and before the Check calls below, which assign these textures to
        // the buttons.
        m_textureOn = Resources.Load("textures/Buttons/pop_up_option/btn_on") as Texture;
        m_textureOff = Resources.Load("textures/Buttons/pop_up_option/btn_off") as Texture;
        m_textureHitOn = Resources.Load("textures/Buttons/pop_up_option/btn_on_hit") as Texture;
        m_textureHitOff = Resources.Load("textures/Buttons/pop_up_option/btn_off_hit") as Texture;

		base.Init (p_machine);
		UIManager.GetInstance().enableGroup(PopupSettingsState .PP_GROUP_ID, true);
        CheckSfx();
        CheckBgm();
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
                    case "btnBgm":
                        // The setting is toggled first and then repainted from the new state.
                        // Swapping the two calls would show the old state.
                        GameCoreWrapper.Instance.ToggleBGM();
                        CheckBgm();
                        break;
                    case "btnSfx":
                        GameCoreWrapper.Instance.ToggleSFX(); 
                        CheckSfx();
                        break;
				    case "btnExit":
                        guiManager.SetPopupState("none");
						UIManager.GetInstance().enableGroup(PopupSettingsState .PP_GROUP_ID, false);
                        break;
                    default:
					    break;
				}
								
				GameCoreWrapper.Instance.PlayGenericButton();
			}
		}
	}
}

/*
 * Shows a popup offering to download more apps and handles its yes and no buttons. Init enables
 * the group, keeps the main background on and fills one label with two localized strings. A yes
 * click opens an external page whose query ends with this app's package name, then closes the
 * popup the same way a no click does.
 */
using UnityEngine;

/// <summary>
/// Popup download more apps.
/// </summary>
public class PopupDownloadMoreApps : StateMachine.State {

	private const string PP_GROUP_ID = "dlMorePopup";
	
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
		UIManager.GetInstance().enableGroup(PopupDownloadMoreApps.PP_GROUP_ID, true);
		// The label text is a title string, then a newline and a space, then a body string. Value,
		// alignment, font and color are all set before InitLabel is called last.
		GuiManager.uiMainBg.active = true;
		(UIManager.GetInstance().controls["dlMorePopup/dlMoreTxt"] as UILabel).Value = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.TTL_FREEAPP) + "\n " + Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.TXT_FREEAPP);
		(UIManager.GetInstance().controls["dlMorePopup/dlMoreTxt"] as UILabel).alignment = TextAnchor.UpperLeft;
		(UIManager.GetInstance().controls["dlMorePopup/dlMoreTxt"] as UILabel).font = "defaultFont";
		(UIManager.GetInstance().controls["dlMorePopup/dlMoreTxt"] as UILabel).fontColor = Color.white;
		(UIManager.GetInstance().controls["dlMorePopup/dlMoreTxt"] as UILabel).InitLabel();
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
				case "btnDLYes":
					// The package name is read from the current Android activity through
					// AndroidJavaClass, which works only in an Android player.
					Application.OpenURL("http://mymenue.com/pogi/ako2.php?pname=" + new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call<string>("getPackageName"));
					guiManager.SetPopupState("none");
					// Clearing the popup state and hiding the group happen together on both
					// buttons.
					UIManager.GetInstance().enableGroup(PopupDownloadMoreApps.PP_GROUP_ID, false);
					break;
				case "btnDLNo":
						
						guiManager.SetPopupState("none");
						UIManager.GetInstance().enableGroup(PopupDownloadMoreApps.PP_GROUP_ID, false);
						break;
					default:
						break;
				}
								
				GameCoreWrapper.Instance.PlayGenericButton();
			}
		}
	}
}

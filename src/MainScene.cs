using UnityEngine;

/// <summary>
/// The scene manager of the main level. It creates what the main scene holds: the game camera
/// with GameCore, the effects, the UI camera with its backgrounds, every UI group and control the
/// GUI states look up by name, and the game's managers.
/// </summary>
public class MainScene : SceneManager
{
	// UI textures shared by the controls
	private const string TEXTURE_BUTTON				= "textures/ui/button";
	private const string TEXTURE_BUTTON_HIT			= "textures/ui/button_hit";
	private const string TEXTURE_BUTTON_DISABLED	= "textures/ui/button_disabled";
	
	/// <summary>
	/// UI controls are laid out in the UI camera's view, 3 units wide and 2 high; popups keep to
	/// the middle rows and screens to the top and bottom rows, so no popup covers a live button.
	/// </summary>
	private const float BUTTON_WIDTH	= 0.4f;
	private const float BUTTON_HEIGHT	= 0.2f;
	private const float POPUP_EXIT_Y	= -0.45f;
	
	private GameObject m_uiCamera;
	private GameObject m_group;
	
	public override void Awake()
	{
		base.Awake();
		
		CreateGameCamera();
		
		// parked out of the camera's clip range, as GameCore and MatchControl park them
		CreateQuad("crossMatchstick", null, new Vector3(0, 8, 25), new Vector3(6, 6, 1), "textures/crossMatchstick");
		CreateQuad("sparksEffects", null, new Vector3(0, 0, 15), new Vector3(3, 3, 1), "textures/sparks");
		
		m_uiCamera = UIManager.CreateCamera();
		CreateQuad("UiMainBg", m_uiCamera.transform, new Vector3(0, 0, 3), new Vector3(3, 2, 1), "textures/ui/main_bg");
		CreateQuad("UiLvlSelectBg", m_uiCamera.transform, new Vector3(0, 0, 3), new Vector3(3, 2, 1), "textures/ui/level_select_bg");
		GameObject popupEffect = CreateQuad("UiPopupEffect", m_uiCamera.transform, new Vector3(0, 0, 2), new Vector3(3, 2, 1), "textures/ui/popup_bg");
		Animation fade = popupEffect.AddComponent<Animation>();
		fade.AddClip(new AnimationClip(), "gui_fadeIn");
		fade.AddClip(new AnimationClip(), "gui_fadeInStageOk");
		
		CreateMainMenu();
		CreateLevelSelect();
		CreateAchievements();
		CreateGamePlay();
		CreateLevelCreator();
		CreatePopups();
		
		// GuiManager finds the backgrounds and the popup effect by name, so it comes after them.
		new GameObject("GuiManager").AddComponent<GuiManager>();
		new GameObject("MatchControl").AddComponent<MatchControl>();
		new GameObject("PuzzleCreator").AddComponent<PuzzleCreator>();
		new GameObject("ServerRequest").AddComponent<ServerRequest>();
		GameObject billing = new GameObject("IABManager");
		billing.AddComponent<IABManager>();
		billing.AddComponent<MatchstickIABListener>();
	}
	
	/// <summary>
	/// The main camera looks along +z at the puzzle grid, which is centred on the origin; its far
	/// clip ends before the parking places of the cross and the sparks.
	/// </summary>
	private void CreateGameCamera()
	{
		GameObject cameraObject = new GameObject("Main Camera");
		cameraObject.tag = "MainCamera";
		cameraObject.transform.position = new Vector3(0, 0, -10);
		Camera gameCamera = cameraObject.AddComponent<Camera>();
		gameCamera.isOrthoGraphic = true;
		gameCamera.orthographicSize = 20;
		gameCamera.farClipPlane = 20;
		gameCamera.depth = -1;
		cameraObject.AddComponent<GameCore>();
	}
	
	private GameObject CreateQuad(string p_name, Transform p_parent, Vector3 p_localPosition, Vector3 p_scale, string p_texture)
	{
		GameObject quad = (GameObject)Instantiate(Resources.Load("ui/plane"));
		quad.name = p_name;
		quad.transform.parent = p_parent;
		quad.transform.localPosition = p_localPosition;
		quad.transform.localScale = p_scale;
		quad.renderer.material.mainTexture = Resources.Load(p_texture) as Texture;
		return quad;
	}
	
	/// <summary>
	/// Starts a group under the UI camera; the controls created next go into it.
	/// </summary>
	private void CreateGroup(string p_name)
	{
		m_group = UIManager.CreateGroup();
		m_group.name = p_name;
		m_group.transform.parent = m_uiCamera.transform;
		m_group.transform.localPosition = new Vector3(0, 0, 1);
	}
	
	private GameObject Place(GameObject p_control, string p_name, float p_x, float p_y, float p_width, float p_height)
	{
		p_control.name = p_name;
		p_control.transform.parent = m_group.transform;
		p_control.transform.localPosition = new Vector3(p_x, p_y, 0);
		p_control.transform.localScale = new Vector3(p_width, p_height, 1);
		return p_control;
	}
	
	private void Button(string p_name, float p_x, float p_y)
	{
		Button(p_name, p_x, p_y, BUTTON_WIDTH, BUTTON_HEIGHT);
	}
	
	private void Button(string p_name, float p_x, float p_y, float p_width, float p_height)
	{
		UIButton button = Place(UIManager.CreateButton(), p_name, p_x, p_y, p_width, p_height).GetComponent<UIButton>();
		button.normalState = Resources.Load(TEXTURE_BUTTON) as Texture;
		button.hitState = Resources.Load(TEXTURE_BUTTON_HIT) as Texture;
		button.disableState = Resources.Load(TEXTURE_BUTTON_DISABLED) as Texture;
	}
	
	private GameObject Label(string p_name, float p_x, float p_y, float p_width, float p_height)
	{
		return Place(UIManager.CreateLabel(), p_name, p_x, p_y, p_width, p_height);
	}
	
	private GameObject Image(string p_name, float p_x, float p_y, float p_width, float p_height, string p_texture)
	{
		GameObject image = Place(UIManager.CreateImage(), p_name, p_x, p_y, p_width, p_height);
		image.GetComponent<UIImage>().Value = Resources.Load(p_texture) as Texture;
		return image;
	}
	
	private void CreateMainMenu()
	{
		CreateGroup("mainMenuUI");
		Image("ImgTitle", 0, 0.2f, 1.6f, 0.6f, "textures/title_trans/Title_Eng");
		
		string[] topRow = { "btnPlay", "btnSettings", "btnInfo", "btnFeedback", "btnExit" };
		for (int i = 0; i < topRow.Length; i++)
			Button(topRow[i], -1.0f + 0.5f * i, 0.82f);
		
		string[] bottomRow = { "btnGameHall", "btnAchievements", "btnMoreGames", "btnBuyHint", "btnFacebook", "btnTwitter" };
		for (int i = 0; i < bottomRow.Length; i++)
			Button(bottomRow[i], -1.25f + 0.5f * i, -0.82f);
	}
	
	/// <summary>
	/// A page shows 20 levels on 4 rows of 5; levels 1, 21 and 41 take the same place. The
	/// finished mark sits beside its button.
	/// </summary>
	private void CreateLevelSelect()
	{
		CreateGroup("levelSelectUI_A");
		for (int level = 1; level <= LevelIdConstant.MAX_LEVEL; level++)
		{
			int place = (level - 1) % 20;
			float x = -1.0f + 0.5f * (place % 5);
			float y = 0.45f - 0.3f * (place / 5);
			Button("btnLvl" + level, x, y, 0.3f, 0.2f);
			Image("imgFinLvl" + level, x + 0.2f, y - 0.06f, 0.08f, 0.08f, "textures/ui/level_finished");
		}
		
		string[] bottomRow = { "btnPrevSet", "btnLvlCreator1", "btnBackToMain", "btnLvlCreator2", "btnNextSet" };
		for (int i = 0; i < bottomRow.Length; i++)
			Button(bottomRow[i], -1.0f + 0.5f * i, -0.8f);
	}
	
	/// <summary>
	/// A page shows 6 achievements on 3 rows of 2: icon, then title above description.
	/// </summary>
	private void CreateAchievements()
	{
		CreateGroup("AchievementsUi");
		for (int i = 0; i < Achievements.MAX_ACHIEVEMENT; i++)
		{
			int place = i < 6 ? i : i - 6;
			float x = -1.4f + 1.45f * (place % 2);
			float y = 0.55f - 0.45f * (place / 2);
			Image("achieve" + i, x + 0.15f, y, 0.3f, 0.3f, "textures/AchieveIcons/achieveIconLock" + i);
			Label("achieveLbl" + i, x + 0.85f, y + 0.08f, 1.0f, 0.12f);
			Label("achieveDesc" + i, x + 0.85f, y - 0.08f, 1.0f, 0.12f);
		}
		
		Button("btnPrevSet", -1.0f, -0.8f);
		Button("btnBackToMain", 0, -0.8f);
		Button("btnNextSet", 1.0f, -0.8f);
	}
	
	/// <summary>
	/// The game bar: buttons along the top, hint count, achievement banner and debug counters
	/// along the bottom.
	/// </summary>
	private void CreateGamePlay()
	{
		CreateGroup("gamePlayUi");
		string[] topRow = { "btnBackToLvlSelect", "btnRetry", "btnNextPuzzle", "btnInstruction", "btnShowHint", "btnBuyHint", "btnFacebook", "btnCheat", "btnCheat1" };
		for (int i = 0; i < topRow.Length; i++)
			Button(topRow[i], -1.28f + 0.32f * i, 0.85f, 0.26f, 0.18f);
		
		Label("availableHintTxt", -1.2f, -0.85f, 0.3f, 0.12f);
		Label("achievementTxt", -0.35f, -0.85f, 1.0f, 0.12f).AddComponent<Animation>().AddClip(new AnimationClip(), "achievement");
		Image("ImgAchieveBg", 0.4f, -0.85f, 0.2f, 0.12f, "textures/ui/achievement_bg").AddComponent<Animation>().AddClip(new AnimationClip(), "achievement");
		Image("ImgAchieveUnlock", 0.7f, -0.85f, 0.2f, 0.12f, "textures/achieveUnlock").AddComponent<Animation>().AddClip(new AnimationClip(), "achievement");
		Label("cheatTxt", 1.0f, -0.85f, 0.2f, 0.12f);
		Label("cheatTxt1", 1.3f, -0.85f, 0.2f, 0.12f);
	}
	
	private void CreateLevelCreator()
	{
		CreateGroup("levelCreatorUi");
		Button("btnBackToLvlSelect", -1.0f, 0.85f);
		Button("btnInstruction", -0.5f, 0.85f);
		Button("btnEditPuzzle", 0.5f, 0.85f);
		Button("btnTestPuzzle", 1.0f, 0.85f);
	}
	
	private void CreatePopups()
	{
		CreateGroup("exitPopup");
		Button("btnYes", -0.3f, -0.3f);
		Button("btnNo", 0.3f, -0.3f);
		
		CreateGroup("settingsPopup");
		Button("btnSfx", -0.3f, 0.1f);
		Button("btnBgm", 0.3f, 0.1f);
		Button("btnExit", 0, POPUP_EXIT_Y);
		
		CreateGroup("buyHintPopup");
		Button("btnBuyPack1Hints", -0.6f, 0.1f);
		Button("btnBuyPack2Hints", 0, 0.1f);
		Button("btnBuyPack3Hints", 0.6f, 0.1f);
		Button("btnExit", 0, POPUP_EXIT_Y);
		
		CreateGroup("instructionPopup");
		Label("instructTxt", 0, 0.2f, 1.8f, 0.7f);
		Button("btnExit", 0, POPUP_EXIT_Y);
		
		// The clear state moves btnRetryLvl itself: to (-0.2, -0.15) beside Next, or to the middle
		// on the last level.
		CreateGroup("levelClearPopup");
		Image("imgClearIcon", 0, 0.3f, 0.3f, 0.3f, "textures/buttons/pop_up_levelclear/correct");
		Image("extraHint", 0.5f, 0.3f, 0.3f, 0.15f, "textures/ui/extra_hint");
		Button("btnRetryLvl", -0.2f, -0.15f, 0.3f, 0.2f);
		Button("btnNextLvl", 0.2f, -0.15f, 0.3f, 0.2f);
		Button("btnFacebook", -0.5f, POPUP_EXIT_Y, 0.3f, 0.16f);
		Button("btnExit", 0, POPUP_EXIT_Y, 0.3f, 0.16f);
		Button("btnTwitter", 0.5f, POPUP_EXIT_Y, 0.3f, 0.16f);
		
		CreateGroup("sendFeedbackPopup");
		Label("feedbackTxt", 0, 0.25f, 1.8f, 0.6f);
		Button("btnSend", -0.3f, POPUP_EXIT_Y);
		Button("btnExit", 0.3f, POPUP_EXIT_Y);
		
		CreateGroup("showHintPopup");
		Image("imgHint", 0, 0.15f, 1.0f, 0.8f, "textures/Hints/hint_1");
		Button("btnExit", 0, POPUP_EXIT_Y);
		
		CreateGroup("infoPopup");
		Label("infoTxt", 0, 0.2f, 1.8f, 0.7f);
		Button("btnExit", 0, POPUP_EXIT_Y);
		
		CreateGroup("dlMorePopup");
		Label("dlMoreTxt", 0, 0.25f, 1.8f, 0.5f);
		Button("btnDLYes", -0.3f, -0.35f);
		Button("btnDLNo", 0.3f, -0.35f);
		
		CreateGroup("rateAppPopup");
		Label("labelMessage", 0, 0.35f, 1.8f, 0.4f);
		Label("labelRateApp", -0.4f, -0.05f, 0.6f, 0.12f);
		Label("labelRemindLater", 0.4f, -0.05f, 0.6f, 0.12f);
		Button("btnRateApp", -0.4f, -0.3f);
		Button("btnRemindLater", 0.4f, -0.3f);
	}
}

//this is the main file for the game
//kind of like main.cpp in a cpp program

using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Central MonoBehaviour that reacts to EventManager triggers and holds the game's shared state:
/// the current level, move countdown, solution and stick-position data, cached level statuses, hint
/// counts and the audio sources, most of it persisted through PlayerPrefs.
/// </summary>
public class GameCore : MonoBehaviour
{
    

    //These are being referenced a lot and not changed
    //They are being declared here and assigned
    //When needed in the other files
    public const int ID_PREMIUM_HINTS = 12321;    
    
    //XML string ID for database
    public const string ID_SFX_SETTING = "sfxsettingsID";
    /// <summary>
    /// The ID_ strings from here to ID_PICK_MATCH_AUDIO are used as names for the GameObjects that
    /// ReadyAudioFunctions creates, not as PlayerPrefs keys.
    /// </summary>
    public const string ID_GENERIC_BUTTON_SETTING = "ID_GENERIC_BUTTON_SETTING";
	public const string ID_LEVEL_CLEARED = "ID_LEVEL_CLEARED";
	public const string ID_LEVEL_FAILED = "ID_LEVEL_FAILED";
	public const string ID_DROP_MATCH = "ID_DROP_MATCH";
	public const string ID_PICK_MATCH_AUDIO = "ID_PICK_MATCH_AUDIO";
    /// <summary>
    /// PlayerPrefs launch counter: DownloadRateCounter raises it by one per launch while it is at
    /// most 5, and Start shows the rate prompt and resets it to 0 when the value read is 4.
    /// </summary>
    public const string ID_RATE_APP_COUNT = "rateCount";
    /// <summary>
    /// PlayerPrefs counter that DownloadRateCounter advances only when it holds exactly 3.
    /// </summary>
    public const string ID_MORE_APPS_COUNT = "downloadCount";	

    /// <summary>
    /// Serves both as the PlayerPrefs key for the music setting and as the name of the music
    /// GameObject.
    /// </summary>
    public const string ID_BGM_SETTING = "bgmsettingsID";
	/// <summary>
	/// PlayerPrefs.GetInt gives 0 for a missing key, so 0 here means the defaults have not been
	/// seeded yet.
	/// </summary>
	public const string ID_FIRST_RUN_DATA = "firstrundata";
    public const string PATH_STICK_AUDIO_SOURCE = "audio/ButtonClick";
    public const string PATH_GENERIC_BUTTON_AUDIO_SOURCE = "audio/genericButton";
    public const string PATH_LEVEL_CLEARED_AUDIO_SOURCE = "audio/cleared";
    public const string PATH_LEVEL_FAILED_AUDIO_SOURCE = "audio/failed";
    public const string PATH_DROP_MATCH_AUDIO_SOURCE = "audio/drop";
    public const string PATH_PICK_MATCH_AUDIO_SOURCE = "audio/pick";
    public const string PATH_BGM_AUDIO_SOURCE = "audio/matchstickBgm";
    /// <summary>
    /// PlayerPrefs key for earned (non-premium) hints, seeded to 5 on first run.
    /// </summary>
    public const string ID_HINT = "hintids";

    /// <summary>
    /// Cache of level status keyed by level ID string, filled once by ReadyLevelStatus and kept in
    /// step with PlayerPrefs by SetLevelStatus.
    /// </summary>
    private Dictionary<string,int> m_levelStats = new Dictionary<string, int>();
	private level_builder m_levelBuilder;
	private bool m_isSFX;
    private bool m_isBGM;
    private GameObject m_BGMContainer; 
	private AudioSource m_GenericButtonAudioSource;
	private AudioSource m_LevelClearedAudioSource;
	private AudioSource m_LevelFailedAudioSource;
	private AudioSource m_DropMatchstickAudioSource;
	private AudioSource m_PickMatchstickAudioSource;
    private AudioSource m_BGMAudioSource;

    /// <summary>
    /// Move countdown; a resolve is dispatched only when a decrement lands exactly on 0.
    /// </summary>
    private int m_availableMove;
    /// <summary>
    /// Zero-based index into LevelIdConstant.ID_LEVEL for normal levels, so it is the level number
    /// minus one; -1 and -2 mark the two puzzle creator levels.
    /// </summary>
    private int m_currentLevel;

    /// <summary>
    /// Single Vector3 reused by RecycledVector3.
    /// </summary>
    private Vector3 m_vector3 = new Vector3( 0f, 0f, 0f );

    /// <summary>
    /// One entry per solution, keyed "solution_0", "solution_1", and so on, each mapping "x_y" to
    /// the position array {x, y}.
    /// </summary>
    private Dictionary<string, Dictionary<string,int[]> > m_solutionArrayCollection = new Dictionary<string , Dictionary<string,int[]>>(); 

    /// <summary>
    /// Scratch dictionary filled by the CreateSolutionArray callback while CreatePuzzle runs; it is
    /// non-null only inside the loop in CreateArraySolution.
    /// </summary>
    private Dictionary<string,int[]> m_solutionArray;
    /// <summary>
    /// Current stick positions keyed by stick name, each value {x, y}; CheckMoveSolution compares
    /// these against the solutions.
    /// </summary>
    private Dictionary<string,int[]> m_matchStickData = new Dictionary<string,int[]>();
    private int m_solutionNumber;
    /// <summary>
    /// Stays true until StartGamePlay runs and is set back to true on exit, so the delayed reset in
    /// Update is skipped once play has been left.
    /// </summary>
    private bool m_isGameplayEnded = true;
    private int m_aquiredHint;
    private int m_premiumHint;
    /// <summary>
    /// Lets TRIGGER_NEXT_LEVEL defer the next StartGamePlay to the following Update instead of
    /// starting it inside the event handler.
    /// </summary>
    private bool m_flagDelayNextGameStart = false;
    private float m_delayTimer = 0;

    /// <summary>
    /// Set after a failed resolve; Update then counts m_delayTimer up to 1.3 seconds before
    /// resetting the level.
    /// </summary>
    private bool m_doGameOverDelay = false;
    private int m_downloadCount;
	private int m_rateCount;
    /// <summary>
    /// Set by either hint method and cleared on TRIGGER_NEXT_LEVEL; a cleared level with this set
    /// resets the bonus counter.
    /// </summary>
    private bool m_isHintUsed = false;
    private bool m_isHintRewarded = false;
    private bool m_isFirstRun;
    
    
    /// <summary>
    /// Marker object moved to z = -3 to show a failure and back to z = 25 after a reset or end.
    /// </summary>
    private GameObject m_crossMatchstick;
    /// <summary>
    /// These two containers arrive through TRIGGER_SEND_PUZZLE_INSTANCE and
    /// TRIGGER_SEND_GRID_INSTANCE and are destroyed by ResetGamePlay and EndGamePlay.
    /// </summary>
    private GameObject m_puzzleContainer;
    private GameObject m_gridContainer;

    private static GameCore _instance = null;

	//Attach This to camera to be singleton
    void Awake()
	{
		// Sets up GameHall before the first-run check and the later Start calls.
		GameHall.GetInstance ();
		GameHall.setDebugLevel (GameHall.DEBUGLVL_RELEASE);
		GameHall.setGameId (GameCoreWrapper.GAME_ID);
        //reseting the database stats to zero only once - on first run
        if (PlayerPrefs.GetInt(ID_FIRST_RUN_DATA).Equals(0))
        {
            // Seeds defaults once: sound and music on, 5 earned hints, then sets the flag so this
            // branch is skipped on later launches.
            PlayerPrefs.SetInt(ID_SFX_SETTING, 1);
            PlayerPrefs.SetInt(ID_BGM_SETTING, 1);            
            PlayerPrefs.SetInt(ID_HINT, 5);
            PlayerPrefs.SetInt(ID_FIRST_RUN_DATA, 1);
            m_isFirstRun = true;
        }
        else 
        {
            m_isFirstRun = false;
        }
        // Runs on every launch, whether or not this is the first run.
        Achievements.InitializeLevelProperties();
    }

    void Start()
    {
      
        // Shows ads positioned at the top as soon as the component starts.
        AdManager adManager = NetworkManager.GetInstance().GetAdManager();
        adManager.DisplayAds();
        adManager.ChangeAdsPos(AdManager.TOP);

        // Must come before the rateCtr check because it loads m_rateCount; the value compared is
        // the count read before the increment, e.g. stored values 0,1,2,3 just advance, and on the
        // fifth launch 4 is read, the prompt fires and the count goes back to 0.
        DownloadRateCounter();

		if (rateCtr == 4) 
        {
			EventManager.DispatchTriggerEvent (this.ToString (), GameTriggerConstant.TRIGGER_SHOW_RATE_APP);
			PlayerPrefs.SetInt (ID_RATE_APP_COUNT, 0);
			PlayerPrefs.Save ();
		}

        StringsConstant.InitializeStrings();
		// From here on trigger events reach TriggerListener.
		EventManager.AddTriggerListener(new EventHandler(TriggerListener));        

        // Earned hints and the level cache are loaded before any trigger can ask for them.
        m_aquiredHint = PlayerPrefs.GetInt(ID_HINT);
        ReadyLevelStatus();
        ReadyAudioFunctions();
        LevelIdConstant.InitializeLevelProperties();

        m_crossMatchstick = GameObject.Find("crossMatchstick");
        
        //send request to server feedback
        EventManager.DispatchTriggerEvent(this.ToString(), GameTriggerConstant.TRIGGER_REQUEST_ITEMS);

    }

    /// <summary>
    /// The rate count climbs by one per call while it is at most 5, so it settles at 6 if never
    /// reset; the download count is only bumped from 3 to 4 and otherwise left as stored.
    /// </summary>
    void DownloadRateCounter()
    {
        m_rateCount = PlayerPrefs.GetInt(ID_RATE_APP_COUNT, 0);
        if (m_rateCount <= 5) 
        {	
            PlayerPrefs.SetInt(ID_RATE_APP_COUNT, m_rateCount + 1);
            PlayerPrefs.Save();
        }

        m_downloadCount = PlayerPrefs.GetInt(ID_MORE_APPS_COUNT, 0);
        if (m_downloadCount == 3) 
        {
            PlayerPrefs.SetInt(ID_MORE_APPS_COUNT, m_downloadCount + 1);
            PlayerPrefs.Save();
        }
    }

	private int downloadCtr { get { return m_downloadCount; } }
	private int rateCtr { get { return m_rateCount; } }

    /// <summary>
    /// Runs the deferred next-level start and the post-failure reset timer each frame.
    /// </summary>
    void Update()
    {
        if (m_flagDelayNextGameStart)
        {
            // m_currentLevel + 1 is the current level number, so + 2 is the next one;
            // StartGamePlay subtracts one, e.g. index 4 (level 5) passes 6 and lands on index 5.
            StartGamePlay(m_currentLevel + 2, true);
            m_flagDelayNextGameStart = false;
        }

        if (m_doGameOverDelay == true)
        {
            m_delayTimer += Time.deltaTime;
            if (m_delayTimer >= 1.3f)
            {
                m_doGameOverDelay = false;
                
                // If the player exited during the 1.3 s delay, m_isGameplayEnded is already true
                // and no reset happens.
                if (!m_isGameplayEnded)
                {
                    ResetGamePlay();
                    m_crossMatchstick.transform.position = RecycledVector3(0, 8, 25);
                }
                m_delayTimer = 0;
            }
        }

        //delete player prefs
        if (Input.GetKeyDown(KeyCode.R))
        {            
            // Clears every PlayerPrefs key including the first-run flag, so the next Awake seeds
            // the defaults again.
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Looks for the component on the main camera and adds one if none is found; AddComponent runs
    /// that new instance's Awake.
    /// </summary>
    public static GameCore Instance
    {
        get
        {
            if (!_instance)
            {   //First find the component
                _instance = Camera.main.gameObject.GetComponent<GameCore>();
                if(!_instance)
                {   //Couldn't find the game component so create new one
                    _instance = Camera.main.gameObject.AddComponent(typeof(GameCore)) as GameCore;
                }
            }
            return _instance;
        }
    }
  
    //This function will determine what will happen
	//Depending on the data passed by the event manager
    //When triggered.
    void TriggerListener( string p_callerName , EventObject p_eventData )
    {
		// Dispatch on the trigger ID; each case reads p_eventData.data as the type that trigger
		// carries.
		switch( p_eventData.ID )
		{
        case GameTriggerConstant.TRIGGER_GAME_PLAY:
            //data is passed as the nth of level
            StartGamePlay((int)p_eventData.data, true);            
            break;
        case GameTriggerConstant.TRIGGER_EXIT_GAME_PLAY:
            // Set before EndGamePlay so a pending failure delay in Update does not restart the
            // level.
            m_isGameplayEnded = true;
            EndGamePlay();
            break;

        case GameTriggerConstant.TRIGGER_LEVEL_RESET:
            ResetGamePlay();
            break;

        case GameTriggerConstant.TRIGGER_RESOLVE:
			// Puzzle creator levels are never judged, so no result event or cross is shown for
			// them.
			if (!m_currentLevel.Equals(-1) && !m_currentLevel.Equals(-2))
            {
                bool m_levelResult = false;
                m_levelResult = CheckMoveSolution();
                EventManager.DispatchTriggerEvent(this.ToString(), GameTriggerConstant.TRIGGER_LEVEL_RESULT, m_levelResult);

                if (!m_levelResult)
                {
                    // Shows the cross and starts the 1.3 s countdown that ends in ResetGamePlay.
                    m_doGameOverDelay = true;
                    m_crossMatchstick.transform.position = RecycledVector3(0, 8, -3);
                }
            }
            break;

        case GameTriggerConstant.TRIGGER_MATCHDATA:
            Dictionary<string, int[]> m_matchData = p_eventData.data as Dictionary<string, int[]>;
            foreach (KeyValuePair<string, int[]> pair in m_matchData)
            {
                // Clones each array so later changes in the sender's dictionary do not alter
                // stored positions; existing keys are overwritten and keys not in the event are
                // kept.
                m_matchStickData[pair.Key] = (int[])pair.Value.Clone();
            }            
            break;
		
		case GameTriggerConstant.TRIGGER_MATCHSTICK_MOVED:
            // Resolve fires only when the count reaches exactly 0. The puzzle creator levels start
            // at 999, and TRIGGER_RESOLVE does not judge them.
            m_availableMove--;            
            if (m_availableMove == 0)
            {
                EventManager.DispatchTriggerEvent(this.ToString(), GameTriggerConstant.TRIGGER_RESOLVE);
            }
            break;
        case GameTriggerConstant.TRIGGER_NEXT_LEVEL:
            m_isHintUsed = false;
            // m_currentLevel + 2 is the next level's number; moving on is only allowed when it is
            // open or finished.
            if (GetLevelStatus(m_currentLevel + 2) == GameCoreWrapper.LEVEL_STATS_OPEN || GetLevelStatus(m_currentLevel + 2) == GameCoreWrapper.LEVEL_STATS_FINISHED)
            {
                EndGamePlay();
                // Compares the current level number (index + 1) with MAX_LEVEL, so nothing starts
                // after the last level; the start itself waits for Update.
                if (m_currentLevel + 1 < LevelIdConstant.MAX_LEVEL)
                {
                    m_flagDelayNextGameStart = true;
                }
            }
            break;

        case GameTriggerConstant.TRIGGER_LEVEL_RESULT:
            bool m_data = (bool)p_eventData.data;
            if (m_data)
            {
                // m_currentLevel + 1 is the current level's number; only a first clear can earn a
                // bonus hint.
                if (GetLevelStatus(m_currentLevel + 1) != GameCoreWrapper.LEVEL_STATS_FINISHED)
                {
                    if (m_isHintUsed)
                    {
                        BonusHintHandler.ResetBonusCtr();
                    }
                    if (BonusHintHandler.AddBonusHint(false, m_isHintUsed))
                    {
                        m_aquiredHint += 1;
                        Achievements.UpdateAchievement(Achievements.THE_GIFTED);
                        PlayerPrefs.SetInt(ID_HINT, m_aquiredHint);
                        PlayerPrefs.Save();
                        m_isHintRewarded = true;
                    }
                }
                

                // Marks the current level finished, then unlocks the next; for the last level,
                // m_currentLevel + 2 exceeds MAX_LEVEL, GetLevelStatus returns LOCKED, and
                // SetLevelStatus ignores it.
                if (GetLevelStatus(m_currentLevel + 1) == GameCoreWrapper.LEVEL_STATS_OPEN)
                    SetLevelStatus(m_currentLevel + 1, GameCoreWrapper.LEVEL_STATS_FINISHED);

                if (GetLevelStatus(m_currentLevel + 2) == GameCoreWrapper.LEVEL_STATS_LOCKED)
                    SetLevelStatus(m_currentLevel + 2, GameCoreWrapper.LEVEL_STATS_OPEN);

                PlayLevelCleared();
                Achievements.UpdateSolvedCtr();
            }
            else
            {
                PlayLevelFailed();                
                Achievements.UpdateFailCtr();
            }
            break;

        case GameTriggerConstant.TRIGGER_REMOVE_MATCH:
            // Removes the stick from the position data and counts the removal as a move, resolving
            // when the count hits 0.
            m_matchStickData.Remove((string)p_eventData.data);
            m_availableMove--;
            if (m_availableMove == 0)
            {
                EventManager.DispatchTriggerEvent(this.ToString(), GameTriggerConstant.TRIGGER_RESOLVE);
            }
            break;

        // Creator levels are started with -1 or -2 and without instructions.
        case GameTriggerConstant.TRIGGER_PUZZLE_CREATOR1:
            StartGamePlay(-1, false);
            break;

        case GameTriggerConstant.TRIGGER_PUZZLE_CREATOR2:
            StartGamePlay(-2, false);
            break;


        case GameTriggerConstant.TRIGGER_SERVER_FEEDBACK:
            Dictionary<int, int> m_itemCollection = p_eventData.data as Dictionary<int, int>;
            foreach (KeyValuePair<int, int> pair in m_itemCollection)
            {
                // Only the premium hint item is stored; other items are ignored.
                if (pair.Key == ID_PREMIUM_HINTS)
                {
                    
                    PlayerPrefs.SetInt((pair.Key.ToString()), pair.Value);
                }
            }
            // Read after the loop whatever the payload held; a key never stored gives 0.
            m_premiumHint = PlayerPrefs.GetInt(ID_PREMIUM_HINTS.ToString());
            break;
        case GameTriggerConstant.TRIGGER_SEND_GRID_INSTANCE:
            m_gridContainer = p_eventData.data as GameObject;
                break;
        case GameTriggerConstant.TRIGGER_SEND_PUZZLE_INSTANCE:
                m_puzzleContainer = p_eventData.data as GameObject;
                break;
            
		}
    }

    /// <summary>
    /// Writes the shared field and returns it; Vector3 is a struct, so each caller gets its own
    /// copy.
    /// </summary>
    Vector3 RecycledVector3(float p_x, float p_y, float p_z)
    {
        m_vector3.x = p_x;
        m_vector3.y = p_y;
        m_vector3.z = p_z;
        return m_vector3;
    }

    void ReadyAudioFunctions()
    {
        // Builds six GameObjects, each with one AudioSource and a clip loaded from Resources.
        GameObject m_genericButtonObj = new GameObject(ID_GENERIC_BUTTON_SETTING);
        m_GenericButtonAudioSource = m_genericButtonObj.AddComponent<AudioSource>();
        m_GenericButtonAudioSource.clip = Resources.Load(PATH_GENERIC_BUTTON_AUDIO_SOURCE) as AudioClip;
        
        GameObject m_levelClearedObj = new GameObject(ID_LEVEL_CLEARED);
        m_LevelClearedAudioSource = m_levelClearedObj.AddComponent<AudioSource>();
        m_LevelClearedAudioSource.clip = Resources.Load(PATH_LEVEL_CLEARED_AUDIO_SOURCE) as AudioClip;
        
        GameObject m_levelFailedObj = new GameObject(ID_LEVEL_FAILED);
        m_LevelFailedAudioSource = m_levelFailedObj.AddComponent<AudioSource>();
        m_LevelFailedAudioSource.clip = Resources.Load(PATH_LEVEL_FAILED_AUDIO_SOURCE) as AudioClip;

		GameObject m_dropMatchObj = new GameObject(ID_DROP_MATCH);
		m_DropMatchstickAudioSource = m_dropMatchObj.AddComponent<AudioSource>();
		m_DropMatchstickAudioSource.clip = Resources.Load(PATH_DROP_MATCH_AUDIO_SOURCE) as AudioClip;

		GameObject m_pickObj = new GameObject(ID_PICK_MATCH_AUDIO);
		m_PickMatchstickAudioSource = m_pickObj.AddComponent<AudioSource>();
		m_PickMatchstickAudioSource.clip = Resources.Load(PATH_PICK_MATCH_AUDIO_SOURCE) as AudioClip;
		
        m_BGMContainer = new GameObject(ID_BGM_SETTING);
        m_BGMAudioSource = m_BGMContainer.AddComponent<AudioSource>();        
        // Music loops and starts playing even when muted, so toggling only changes volume and play
        // continues in place.
        m_BGMAudioSource.loop = true;
        m_BGMAudioSource.clip = Resources.Load(PATH_BGM_AUDIO_SOURCE) as AudioClip;


        // Mute is done by setting volume to 0 rather than stopping sources; a missing key reads as
        // 0 and means off.
        if (PlayerPrefs.GetInt(ID_SFX_SETTING).Equals(0)) 
        {
            m_isSFX = false;
            m_GenericButtonAudioSource.volume = 0;
            m_LevelClearedAudioSource.volume = 0;
            m_LevelFailedAudioSource.volume = 0;
			m_DropMatchstickAudioSource.volume = 0;
			m_PickMatchstickAudioSource.volume = 0;
		}
        else
        {
            m_isSFX = true;
            m_GenericButtonAudioSource.volume = 1;
            m_LevelClearedAudioSource.volume = 1;
            m_LevelFailedAudioSource.volume = 1;
			m_DropMatchstickAudioSource.volume = 1;
			m_PickMatchstickAudioSource.volume = 1;
        }


        if (PlayerPrefs.GetInt(ID_BGM_SETTING).Equals(0))
        {
            m_isBGM = false;
            m_BGMAudioSource.volume = 0;
        }
        else
        {
            m_isBGM = true;
            m_BGMAudioSource.volume = 1;
        }

        m_BGMAudioSource.Play();

    }

    /// <summary>
    /// Opens level one if stored as locked, then caches every level's stored status; Add requires
    /// unique IDs and an empty cache, so this runs once per instance.
    /// </summary>
    void ReadyLevelStatus()
    {
        //set the first level to be available
        if (PlayerPrefs.GetInt(LevelIdConstant.ID_LEVEL[0]) == GameCoreWrapper.LEVEL_STATS_LOCKED)
        {
            PlayerPrefs.SetInt(LevelIdConstant.ID_LEVEL[0], GameCoreWrapper.LEVEL_STATS_OPEN);
        }
        //load all the level stats from the database and cache it
        for (int i = 0; i < LevelIdConstant.ID_LEVEL.Length; i++)
        {
            int idLevelData = PlayerPrefs.GetInt(LevelIdConstant.ID_LEVEL[i]);            
            m_levelStats.Add(LevelIdConstant.ID_LEVEL[i], idLevelData);
        }                
    }
	
    /// <summary>
    /// p_level is a 1-based level number or -1/-2 for the creator levels, e.g. 3 becomes index 2
    /// and loads ID_LEVEL[2] with that level's numMoves.
    /// </summary>
    void StartGamePlay(int p_level , bool p_isShowInst )
    {        
        // Clears the ended flag and the hint-reward flag for the new attempt.
        m_isGameplayEnded = false;
        m_isHintRewarded = false;
		if (p_level.Equals (-1))
        {
			m_currentLevel = p_level;
			m_levelBuilder = new level_builder ("levels/level_creator1");
			m_availableMove = 999;
		} 
        else if (p_level.Equals (-2))
        {
			m_currentLevel = p_level;
			m_levelBuilder = new level_builder ("levels/level_creator2");
			m_availableMove = 999;
		}
        else
        {
			m_currentLevel = p_level-1;
			m_levelBuilder = new level_builder (LevelIdConstant.ID_LEVEL [m_currentLevel]);
			m_availableMove = LevelIdConstant.LEVEL_PROPERTIES [LevelIdConstant.ID_LEVEL [m_currentLevel]].numMoves;
		}
        
		
        // The built level is sent out before its solutions are computed.
        EventManager.DispatchTriggerEvent(this.ToString(), GameTriggerConstant.TRIGGER_CREATE_LEVEL, m_levelBuilder);

        if (p_isShowInst)
        {
            EventManager.DispatchTriggerEvent(this.ToString(), GameTriggerConstant.TRIGGER_SHOW_INSTRUCTIONS);
        }
        
        // Needs m_levelBuilder set above, since it reads numberOfSolutions and answers from it.
        CreateArraySolution();
        // Level number 36 shrinks both containers to 0.8 scale; this uses the containers received
        // through the SEND_GRID and SEND_PUZZLE triggers.
        if (p_level == 36)
        {
            m_gridContainer.transform.localScale = RecycledVector3(0.8f, 0.8f, 1);
            m_puzzleContainer.transform.localScale = RecycledVector3(0.8f, 0.8f, 1);
        }
    }

    /// <summary>
    /// Tears down the current board and starts the same level again without instructions.
    /// </summary>
    void ResetGamePlay()
    {
        m_levelBuilder = null;

        Destroy(m_gridContainer);
        Destroy(m_puzzleContainer);

        // Creator levels skip this because StartGamePlay sets their 999 moves itself.
        if (m_currentLevel >= 0)
            m_availableMove = LevelIdConstant.LEVEL_PROPERTIES[LevelIdConstant.ID_LEVEL[m_currentLevel]].numMoves;
        // Must be cleared because CreateArraySolution uses Add with "solution_0" and the like,
        // which would throw on keys left from the previous run.
        m_solutionArrayCollection.Clear();
        m_matchStickData.Clear();

        // A puzzle creator level (-1 or -2) is passed as it is; any other level passes
        // m_currentLevel + 1 because StartGamePlay subtracts one.
        StartGamePlay(m_currentLevel < 0 ? m_currentLevel : m_currentLevel + 1 , false);        
        m_crossMatchstick.transform.position = RecycledVector3(0, 8, 25);
    }

    /// <summary>
    /// Clears the board and data without starting anything; setting moves to 0 means a later
    /// decrement reaches -1 and no resolve fires.
    /// </summary>
    void EndGamePlay()
    {
        m_levelBuilder = null;

        Destroy(m_gridContainer);
        Destroy(m_puzzleContainer);

        m_availableMove = 0;
        m_solutionArrayCollection.Clear();
        m_matchStickData.Clear();
        
        m_crossMatchstick.transform.position = RecycledVector3(0, 8, 25);
    }

    //this checks if the solution data is equal to the matchdata
    bool CheckMoveSolution()
    {
        // For each solution, counts pairs of solution position and placed stick with equal x and
        // y; the solution matches when that count equals its stick count and is non-zero, and once
        // any solution matches the result stays true.
        bool m_result = false;
        int m_solutionCtr = 0;
        int m_solutionStickCount = 0;

        foreach (KeyValuePair<string, Dictionary<string,int[]>> pair in m_solutionArrayCollection)
        {            
            // Example: a 3-stick solution with all three positions covered gives 3 == 3 and a
            // match; placed sticks at positions outside the solution add nothing to the count.
            m_solutionStickCount = pair.Value.Count;
            foreach (KeyValuePair<string, int[]> pair2 in pair.Value)
            {
                foreach (KeyValuePair<string, int[]> pair3 in m_matchStickData)
                {
                    //this checks if the solution stores in the data array (m_answer) is equals to the positions of the matchsticks available
                    //(m_matchStickData);
                    if (pair2.Value[0].Equals(pair3.Value[0]) && pair2.Value[1].Equals(pair3.Value[1]))
                    {
                        m_solutionCtr++;
                    }
                }
            }
            //when matchsticks availablity is equal to the solution data this returns true otherwise it returns false
            if (m_solutionCtr == m_solutionStickCount && m_solutionCtr != 0 && m_solutionStickCount !=0)
            {
                // Counters are not reset after a match; the result is already true and later
                // solutions cannot make it false.
                m_result = true;
            }
            else
            {
                // Counters restart so the next solution is judged on its own.
                m_solutionCtr = 0;
                m_solutionStickCount = 0;
            }
        }
        return m_result;
    }

    //This function will create an array item containing a x,y coordinates for a
    //solutin based on adjacent matchsticks
    void CreateArraySolution()
    {
        //this loops the solution based on how many solution a level have
        m_solutionNumber = m_levelBuilder.numberOfSolutions;
        // One pass per solution: CreatePuzzle calls CreateSolutionArray for each stick, filling
        // m_solutionArray, then the built object is destroyed by name.
        for (int i = 0; i < m_solutionNumber; i++)
        {
            Dictionary<string,int[]> m_tmp = new Dictionary<string,int[]>();
            m_solutionArray = new Dictionary<string, int[]>();
            //we create an object wwith position of the matchstick to extract its x any y coordinates
            //We create a replica of the pzzle to retain the original
            m_levelBuilder.CreatePuzzle(m_levelBuilder.answers[i], CreateSolutionArray, "Solution"+i);

            //we also destroy the object that contains the matchstick position
            Destroy(GameObject.Find("Solution" + i));
            // Copies the entries into m_tmp because m_solutionArray is cleared below; storing it
            // directly would leave an empty dictionary in the collection.
            PassValueArray(m_solutionArray, m_tmp);
            m_solutionArrayCollection.Add("solution_" + i , m_tmp);
            //clear the dictionary every after loop
            m_solutionArray.Clear();
            m_solutionArray = null;
        }
    }
    
    //temoporary method to make sure it passes value to a new dictionary not reference to solution
    void PassValueArray(Dictionary<string,int[]> p_ref, Dictionary<string,int[]> p_val)
    {
        // Copies the entries but shares the int arrays; Add throws if p_val already has the key.
        foreach (KeyValuePair<string,int[]> pair in p_ref)
        {
            p_val.Add(pair.Key, pair.Value);
        }
    }

    //This is the function that is called on the callback above
    //We create an newgameobject and passing the p_x and p_y the relative position
    //we also the a new array item and pass the position contained in the newly created object
    //this step is for calculating adjacent coordinates
    GameObject CreateSolutionArray(int p_x , int p_y)
    {
        //used for calculating par
        GameObject m_SolutionStick = new GameObject(p_x + "_" + p_y);
        // Records the stick's {x, y} under "x_y"; a second stick at the same coordinates in one
        // solution would make Add throw.
        int[] m_matchData = new int[2];
        m_matchData[0] = p_x;
        m_matchData[1] = p_y;
        m_solutionArray.Add(p_x + "_" + p_y , m_matchData);
        
        return m_SolutionStick;
    }

    /// <summary>
    /// Array sized by ID_LEVEL.Length and filled in the order m_levelStats enumerates.
    /// </summary>
    public int[] GetAllLevelStatus()
    {
        int[] m_cache = new int[LevelIdConstant.ID_LEVEL.Length];
        int ctr = 0;
        foreach (KeyValuePair<string,int> pair in m_levelStats)
        {
            m_cache[ctr] = pair.Value;
            ctr++;
        }
        
        return m_cache;
    }

    /// <summary>
    /// p_level is 1-based, e.g. 1 reads ID_LEVEL[0]; 0 always reports open and anything above
    /// MAX_LEVEL reports locked.
    /// </summary>
    public int GetLevelStatus(int p_level)
    {
        if (p_level <= LevelIdConstant.MAX_LEVEL)
        {
            if (p_level == 0)
            {
                return GameCoreWrapper.LEVEL_STATS_OPEN;
            }
            return m_levelStats[LevelIdConstant.ID_LEVEL[p_level-1]];
        }
        return GameCoreWrapper.LEVEL_STATS_LOCKED;
    }

    /// <summary>
    /// Writes both PlayerPrefs and the cache and saves; IDs above MAX_LEVEL are ignored.
    /// </summary>
    public void SetLevelStatus(int p_levelID, int p_levelStatus)
    {
        if (p_levelID <= LevelIdConstant.MAX_LEVEL)
        {
            string m_levelstring = LevelIdConstant.ID_LEVEL[p_levelID-1];
            PlayerPrefs.SetInt(m_levelstring, p_levelStatus);
            m_levelStats[m_levelstring] = p_levelStatus;
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Flips all five sound-effect volumes together and stores the new setting as 0 or 1.
    /// </summary>
    public void ToggleSFX()
    {        
        if (m_isSFX)
        {
            m_isSFX = false;
            
            PlayerPrefs.SetInt(ID_SFX_SETTING, 0);
            m_GenericButtonAudioSource.volume = 0;
            m_LevelClearedAudioSource.volume = 0;
            m_LevelFailedAudioSource.volume = 0;
			m_DropMatchstickAudioSource.volume = 0;
			m_PickMatchstickAudioSource.volume = 0;
		}
        else
        {
            m_isSFX = true;
            
            PlayerPrefs.SetInt(ID_SFX_SETTING, 1);
            m_GenericButtonAudioSource.volume = 1;
            m_LevelClearedAudioSource.volume = 1;
            m_LevelFailedAudioSource.volume = 1;
			m_DropMatchstickAudioSource.volume = 1;
			m_PickMatchstickAudioSource.volume = 1;
        }

    }

    public bool CheckStatSFX()
    {
        return m_isSFX;
    }

    /// <summary>
    /// Only the volume and stored setting change; the looping source keeps playing.
    /// </summary>
    public void ToggleBGM()
    {
        
        if (m_isBGM)
        {
            m_isBGM = false;            
            PlayerPrefs.SetInt(ID_BGM_SETTING, 0);
            m_BGMAudioSource.volume = 0;
        }
        else
        {
            m_isBGM = true;            
            PlayerPrefs.SetInt(ID_BGM_SETTING, 1);
            m_BGMAudioSource.volume = 1;
        }
    }
    public bool CheckStatBGM()
    {
        return m_isBGM;
    }
    /// <summary>
    /// Each of these play methods restarts its own source's single clip; volume 0 plays silently.
    /// </summary>
    public void PlayGenericButton()
    {
        m_GenericButtonAudioSource.Play();
    }
    public void PlayLevelCleared()
    {
        m_LevelClearedAudioSource.Play();
    }
    public void PlayLevelFailed()
    {
        m_LevelFailedAudioSource.Play();
    }
    public void PlayDropMatchstick()
    {
        m_DropMatchstickAudioSource.Play();
    }
    public void PlayPickMatchstick()
    {
        m_PickMatchstickAudioSource.Play();
    }

    /// <summary>
    /// Returns the live dictionary, so changes made by callers are what CheckMoveSolution sees.
    /// </summary>
    public Dictionary<string,int[]> MatchData
    {
        get
        {
            return m_matchStickData;
        }
    }

    /// <summary>
    /// Stores a new two-element array from the first two coordinates, adding the stick if its name
    /// is new.
    /// </summary>
    public void ChangeMatchStickDataValue(string p_matchstickName , int[] p_coords)
    {
        m_matchStickData[p_matchstickName] = new int[] {p_coords[0],p_coords[1]};
    }
   

    /// <summary>
    /// Earned and premium hints added together.
    /// </summary>
    public int GetAllHintQuantity()
    {
        return m_aquiredHint + m_premiumHint;
    }
    public int GetAquiredHintQuantity()
    {
        return m_aquiredHint;
    }
    public int GetPremiumHintQuantity()
    {
        return m_premiumHint;
    }
    /// <summary>
    /// Creator levels get fresh properties with 999 moves, isMove false and isAdd true; other
    /// levels return the stored entry for the current index.
    /// </summary>
    public LevelIdConstant.LevelProperties GetCurrentLevelProperties()
    {
		if (m_currentLevel.Equals (-1) || m_currentLevel.Equals (-2))
        {
			LevelIdConstant.LevelProperties m_tmp;
			m_tmp = new LevelIdConstant.LevelProperties();
			m_tmp.currLvl = m_currentLevel;
            m_tmp.isMove = false;
            m_tmp.isAdd = true;
			m_tmp.numMoves = 999;
			return m_tmp;
		}
		return LevelIdConstant.LEVEL_PROPERTIES [LevelIdConstant.ID_LEVEL [m_currentLevel]];
    }
    public int GetCurrentLevel()
    {
        return m_currentLevel;
    }

    /// <summary>
    /// Cleared on each StartGamePlay and set when a first clear earns a bonus hint.
    /// </summary>
    public bool IsHintRewarded
    {
        get { return m_isHintRewarded; }        
    }

    public bool IsFirstRun
    {
        get { return m_isFirstRun; }
    }

    
    /// <summary>
    /// The used flag is set even when no hint is left, while the count never goes below 0.
    /// </summary>
    public void UseAquiredHint()
    {
        m_isHintUsed = true;
        if (m_aquiredHint >= 1)
        {
            m_aquiredHint -=1;
            PlayerPrefs.SetInt(ID_HINT, m_aquiredHint);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// After saving, sends TRIGGER_SEND_ITEMS with the item ID and the new count read back from
    /// PlayerPrefs.
    /// </summary>
    public void UsePremiumHint()
    {
        m_isHintUsed = true;
        if (m_premiumHint >= 1)
        {
            m_premiumHint -=1;
            PlayerPrefs.SetInt(ID_PREMIUM_HINTS.ToString(), m_premiumHint);
            PlayerPrefs.Save();
            ArrayList m_data = new ArrayList();
            m_data.Add(ID_PREMIUM_HINTS);
            m_data.Add(PlayerPrefs.GetInt(ID_PREMIUM_HINTS.ToString()));
            EventManager.DispatchTriggerEvent(this.ToString(), GameTriggerConstant.TRIGGER_SEND_ITEMS, m_data);
        }
    }

    /// <summary>
    /// Adds without an upper bound, saves, and sends the same item update as UsePremiumHint.
    /// </summary>
    public void AddPremiumHint(int p_hint)
    {        
        m_premiumHint += p_hint;
        PlayerPrefs.SetInt(ID_PREMIUM_HINTS.ToString(), m_premiumHint);
        PlayerPrefs.Save();
        ArrayList m_data = new ArrayList();
        m_data.Add(ID_PREMIUM_HINTS);
        m_data.Add(PlayerPrefs.GetInt(ID_PREMIUM_HINTS.ToString()));
        EventManager.DispatchTriggerEvent(this.ToString(), GameTriggerConstant.TRIGGER_SEND_ITEMS, m_data);
    }
    public void DeductPremiumHint(int p_hint)
    {
        // Deducts only when enough hints remain; otherwise nothing is saved or sent.
        if (p_hint <= m_premiumHint)
        {
            m_premiumHint -= p_hint;
            PlayerPrefs.SetInt(ID_PREMIUM_HINTS.ToString(), m_premiumHint);
            PlayerPrefs.Save();
            ArrayList m_data = new ArrayList();
            m_data.Add(ID_PREMIUM_HINTS);
            m_data.Add(PlayerPrefs.GetInt(ID_PREMIUM_HINTS.ToString()));
            EventManager.DispatchTriggerEvent(this.ToString(), GameTriggerConstant.TRIGGER_SEND_ITEMS, m_data);
        }        
    }
}

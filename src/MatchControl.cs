using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Drives matchstick input in three modes set by the level properties or the create/test triggers.
/// Dragging sticks onto free edges needs m_isMove without m_isAdd, burning them needs neither flag,
/// and creator placement and removal needs m_isAdd.
/// </summary>
public class MatchControl : MonoBehaviour {
    private level_builder m_currLevelBuild;

    private Transform 	m_currMatch;
    private Vector3 	m_biggerScale 	= new Vector3();
    private Vector3 	m_horizontalAngle= new Vector3();
    private Vector3 	m_matchPosition = new Vector3();
    private Vector3 	m_defaultPosition = new Vector3();
    private Vector3 	m_matchAngle = new Vector3();
    private string 		m_matchStickName;
    /// <summary>
    /// Grid column and row of the free edge under the pointer, parsed from the edge name. Only
    /// meaningful while m_isEdgeAvailable is true.
    /// </summary>
    private int[] 		m_coordinate = new int[2];

    private bool  		m_isMove;
    private bool 		m_isAdd;
    private bool 		m_isMatchPicked;
    private bool 		m_isEdgeAvailable;

    // Spark Effect =======================================================================
    private GameObject  m_sparksEffect;
    private float 		m_sparkDuration;
    private bool 		m_isStartSpark;
    // Spark Effect =======================================================================

    // Add mode ===========================================================================
    private GameObject 	m_matchPrefab;
    /// <summary>
    /// Creator layout of 13 rows of 13 one-character strings, indexed [y][x]. "s" is an empty cell;
    /// otherwise the cell holds the edge's level-file character.
    /// </summary>
    private ArrayList 	m_createdMap;
    // Add mode ===========================================================================

    // Recycle variables ==================================================================
    private Vector3 	m_vector3 = new Vector3 (0, 0, 0);
    // Recycle variables ==================================================================

    private void IntializeController() {
        // Forget the held stick. Mode flags, m_coordinate and m_matchPosition are kept.
        m_defaultPosition 	= Vector3.zero;
        m_currMatch 		= null;
        m_matchStickName 	= null;
        m_isMatchPicked 	= false;
        m_isEdgeAvailable 	= false;
    }

    void Awake() {
        EventManager.AddTriggerListener( new EventHandler(TriggerListener) );
        IntializeController();
        // A held stick is drawn at twice its size and set back to one on drop.
        m_biggerScale 		= new Vector3 (2f, 2f, 2f);
        m_horizontalAngle 	= new Vector3(0f, 0f, 90f);
        m_isMove 			= true;
        m_isAdd 			= false;
    }

    void Start() {
        m_sparksEffect	 	= GameObject.Find ("sparksEffects");
        m_matchPrefab 		= (GameObject)Resources.Load ("prefabs/matchStickPrefab");
    }

    private void TriggerListener( string p_callerName , EventObject p_event ) {
        switch( p_event.ID ) {
            case GameTriggerConstant.TRIGGER_CREATE_LEVEL:
                // The event data must be a level_builder; every edge lookup goes through it.
                m_currLevelBuild 		= (level_builder)p_event.data;
                m_isMove 				= GameCoreWrapper.Instance.GetCurrentLevelProperties().isMove;
                m_isAdd 				= GameCoreWrapper.Instance.GetCurrentLevelProperties().isAdd;
                // The creator map is built only here, so add-mode writes and the A key dump need a
                // level created with isAdd set.
                if ( m_isAdd == true) {
                    CreateArrayMap();
                }
                // Reset last so no stick from the previous level stays held.
                IntializeController();
                break;
            case GameTriggerConstant.TRIGGER_LEVEL_RESET:
                IntializeController();
                break;
            case GameTriggerConstant.TRIGGER_NEXT_LEVEL:
                IntializeController();
                break;
            case GameTriggerConstant.TRIGGER_CREATE_MODE:
                // Switching modes leaves m_createdMap and any held stick as they are.
                m_isAdd = true;
                m_isMove = false;
                break;
            case GameTriggerConstant.TRIGGER_TEST_MODE:
                m_isAdd = false;
                m_isMove = true;
                break;
            default:
                break;
        }
    }

    private void CreateArrayMap() {
        m_createdMap 	= new ArrayList();
        for ( int i = 0 ; i < 13 ; ++i ) {
            string[] newArray = { "s","s", "s", "s", "s", "s", "s", "s", "s", "s", "s", "s", "s"};
            m_createdMap.Add( newArray );
        }
    }

    // Move Controller
    private void SetMatchPosition () {
        // Runs only while a stick is held in move mode. MatchPicker runs first each frame, so on
        // the release frame m_isMatchPicked is already false and the drop branch runs.
        if(m_currMatch != null && (m_isMove == true)) { 
            if ( m_isMatchPicked ) {
                Vector3 mousePosInWorld	= Camera.main.ScreenToWorldPoint ( new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0) );
                m_currMatch.position 	= new Vector3 (mousePosInWorld.x, mousePosInWorld.y, m_currMatch.position.z );
                m_currMatch.localScale	= m_biggerScale;
            }
            else if ( m_matchStickName != null ) {
                // Drop: the stick lands on the chosen free edge, otherwise it returns to where and
                // how it was picked up.
                GameCoreWrapper.Instance.PlayDropMatchstick();
                m_currMatch.localScale	= Vector3.one;
                // This flag and m_matchPosition keep their values when the pointer leaves every
                // edge, so the last edge hovered still decides the drop.
                if ( m_isEdgeAvailable == true ) {
                    // change data value
                    GameCoreWrapper.Instance.ChangeMatchStickDataValue( m_matchStickName, m_coordinate );
                    // broadcast that player already moved a match
                    EventManager.DispatchTriggerEvent(ToString(), GameTriggerConstant.TRIGGER_MATCHSTICK_MOVED );
                    // set matchstick in its new position
                    m_currMatch.position= m_matchPosition;
                }
                else {
                    // set matchstick in its default angle and position
                    m_currMatch.eulerAngles = m_matchAngle;
                    m_currMatch.position	= m_defaultPosition;
                }

                // Clearing m_matchStickName makes the drop run once per release.
                IntializeController();
            }
            
            if ( Input.GetMouseButton (0) && m_currLevelBuild != null ) {
                // raycast for any available edges
                GameObject gObj 		= m_currLevelBuild.GetEdge( Camera.allCameras[0], Input.mousePosition );
                
                if ( gObj != null ) {
                    m_isEdgeAvailable 	= true;
                    
                    // Edge names are "edge{x}_{y}"; "edge3_7" gives x 3, y 7.
                    int x_val			= int.Parse(gObj.name.Replace ( "edge", string.Empty ).Split ( "_" [0] ) [0]);
                    int y_val			= int.Parse(gObj.name.Replace ( "edge", string.Empty ).Split ( "_" [0] ) [1]);
                    
                    // An edge is taken if any stick's coordinate matches it. This includes the
                    // held stick's own start edge, so dropping there returns it to its default
                    // position.
                    foreach( KeyValuePair<string, int[]> kvp in GameCoreWrapper.Instance.MatchStickData ) {
                        if (kvp.Value[0] == x_val && kvp.Value[1] == y_val) {
                            m_isEdgeAvailable = false;
                        }
                    }
                    
                    if ( m_isEdgeAvailable == true ) {
                        m_coordinate[0]		= x_val;
                        m_coordinate[1]		= y_val;	
                        m_matchPosition		= gObj.transform.position;
                        
                        // Horizontal edges get the fixed 90° z angle. The others copy the edge's
                        // world rotation, which includes the grid root's flip. Unlisted tags keep
                        // the current angle.
                        switch ( gObj.tag ) {
                            case "Horizontal":
                                m_currMatch.eulerAngles = m_horizontalAngle;
                                break;
                            case "Vertical":
                                m_currMatch.eulerAngles = gObj.transform.eulerAngles;
                                break;
                            case "LeftDiag":
                                m_currMatch.eulerAngles = gObj.transform.eulerAngles;
                                break;
                            case "RightDiag":
                                m_currMatch.eulerAngles = gObj.transform.eulerAngles;
                                break;
                        }                        
                    }
                    else {
                        m_matchPosition = m_defaultPosition;
                    }
                }
            }
        }
    }

    // Matchstick Picker
    private void MatchPicker () {
        // Any held mouse button or touch counts as a press. Only a full release clears
        // m_isMatchPicked and lets the next press pick again.
        if ( Input.GetMouseButton (0) || Input.touchCount > 0 ) {
            RaycastHit hit; 
            Ray ray = new Ray();
            if(Application.platform == RuntimePlatform.Android)
                ray 	 = Camera.main.ScreenPointToRay ( Input.GetTouch(0).position );
            else
                ray 	 = Camera.main.ScreenPointToRay ( Input.mousePosition );
            
            if ( Physics.Raycast ( ray, out hit, 50f ) ) {
                Transform currObj = hit.collider.transform;
                
                // found a match stick
                if ( currObj != null && currObj.gameObject.layer == 8 && m_isMatchPicked == false) {
                    // Reached only for layer 8 hits while nothing is picked this press. Move mode
                    // just records the stick; SetMatchPosition drags and drops it.
                    if ( m_isMove == true && m_isAdd == false ) {
                        m_currMatch 		= currObj;
                        m_defaultPosition 	= m_currMatch.position;
                        m_matchAngle 		= m_currMatch.eulerAngles;
                        m_matchStickName 	= currObj.name;
                    }
                    else if ( m_isMove == false && m_isAdd == false ) {
                        // start sparking effects
                        m_isStartSpark = (true);
                        m_sparkDuration = 0f;
                        // Update parks the spark at (0, 0, 15) after one second. Destroy is
                        // deferred to the end of the frame, so currObj.name is still readable for
                        // the event below.
                        m_sparksEffect.transform.position = RecycledVector3 ( hit.transform.position.x, hit.transform.position.y, hit.transform.position.z );
                        // Destroy Matchstick
                        Destroy( hit.transform.gameObject );
                        // Subtract Move
                        EventManager.DispatchTriggerEvent( this.ToString() , GameTriggerConstant.TRIGGER_REMOVE_MATCH, currObj.name );
                    }
                    else {
                        // start sparking effects
                        m_isStartSpark = ( true );
                        m_sparkDuration = 0f;
                        // Reached whenever m_isAdd is true, whatever m_isMove is.
                        m_sparksEffect.transform.position = RecycledVector3 ( hit.transform.position.x, hit.transform.position.y, hit.transform.position.z );

                        GameObject toDelete 	= hit.transform.gameObject;
                        // temporary solution, couldnt find a way to access
                        // a string[13] from this class, converting it to string[]
                        // if then is easier to access the contents
                        int x 					= int.Parse( toDelete.name.Replace ( "matchStick", string.Empty ).Split ( "_" [0] ) [0] );
                        int y 					= int.Parse( toDelete.name.Replace ( "matchStick", string.Empty ).Split ( "_" [0] ) [1] );
                        ( m_createdMap[ y ] as string[] ) [ x ] = "s";
                        
                        // Destroy Matchstick
                        Destroy( hit.transform.gameObject );
                    }
                    // Set after all three branches so the add block below is skipped this press.
                    // Removing a stick never also places one.
                    m_isMatchPicked = true;
                    
                    GameCoreWrapper.Instance.PlayPickMatchstick();
                }

                // Needs the physics ray to have hit something. The new stick takes that object's
                // position, while its rotation and map cell come from the edge GetEdge finds under
                // the mouse.
                if (currObj != null && !m_isMatchPicked && m_isAdd == true) {
                    GameObject gObj = m_currLevelBuild.GetEdge(Camera.allCameras[0], Input.mousePosition);
                    if (gObj == null) return;
        
                    int x_val = int.Parse(gObj.name.Replace("edge", string.Empty).Split("_"[0])[0]);
                    int y_val = int.Parse(gObj.name.Replace("edge", string.Empty).Split("_"[0])[1]);
    
                    GameObject newMatch = (GameObject) Instantiate(m_matchPrefab);
                    // Named in the form parsed on removal, so its map cell can be found again.
                    newMatch.name = "matchStick" + x_val + "_" + y_val;
                    newMatch.transform.localPosition = currObj.transform.position;

                    // Map characters match those of level files. An unlisted tag leaves the
                    // default rotation and the cell unchanged.
                    switch( gObj.tag )
                    {
                        case "Horizontal":
                            newMatch.transform.eulerAngles 	= m_horizontalAngle;
                            (m_createdMap [y_val] as string[])[x_val] = "-";
                            break;
                        case "Vertical":
                            newMatch.transform.eulerAngles 	= gObj.transform.eulerAngles;
                            (m_createdMap [y_val] as string[])[x_val] = "|";
                            break;
                        case "LeftDiag":
                            newMatch.transform.eulerAngles 	= gObj.transform.eulerAngles;
                            (m_createdMap [y_val] as string[])[x_val] = "/";
                            break;
                        case "RightDiag":
                            newMatch.transform.eulerAngles 	= gObj.transform.eulerAngles;
                            (m_createdMap [y_val] as string[])[x_val] = "\\";
                            break;
                    }
                    // Limits placement to one stick per press.
                    m_isMatchPicked  = true;
                }
            }
        }
        else {
            m_isMatchPicked = false;
        }
    }
	
    /// <summary>
    /// Vector3 is a value type, so each caller receives its own copy of these components.
    /// </summary>
    private Vector3 RecycledVector3 ( float p_x, float p_y, float p_z ) {
        m_vector3.x = p_x;
        m_vector3.y = p_y;
        m_vector3.z = p_z;
        return m_vector3;
    }

    void Update() {
        // && binds tighter than ||, so each GUI state is paired with its own popup check.
        if(GuiManager.currGuiState == "gui_game_play" && !GuiManager.isShowPopUp || GuiManager.currGuiState == "gui_level_creator" && !GuiManager.isShowPopUp) {
            MatchPicker();
            SetMatchPosition();
        }
        
        // sparking effect ===============================
        if ( m_isStartSpark == true && m_isMove == false ) {
            // The timer advances only while m_isMove is false. Each burn restarts it; after one
            // second the spark is parked and the timer restarts from zero.
            m_sparkDuration += Time.deltaTime;
            if ( m_sparkDuration >= 1f ) {
                m_isStartSpark = false;
                m_sparksEffect.transform.position = RecycledVector3( 0f, 0f, 15f );
                m_sparkDuration = 0f;
            }
        }
        // sparking effect ===============================
        
        if ( Input.GetKeyUp ( KeyCode.A ) ) {
            // Key A logs the creator map as 13 lines of 13 characters; m_createdMap must exist.
            string result = string.Empty;
            for (int i = 0; i < 13; i ++) {
                string[] tempArr 	= ( m_createdMap[ i ] as string[] );
                string temp 		= string.Empty;
                
                for (int j = 0; j < tempArr.Length; j ++) {
                    temp += tempArr[ j ];
                }
                result += temp + "\n";
            }
            Debug.Log ( result );
        }

    }

}

/*
 * Builds the matchstick objects for a level and reports their starting coordinates. On
 * TRIGGER_CREATE_LEVEL it takes the level_builder from the event, has it build the puzzle with
 * CreateMatchStick as the callback, then dispatches the filled dictionary with TRIGGER_MATCHDATA;
 * reset and exit triggers clear it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PuzzleCreator : MonoBehaviour {
	
	Dictionary<string, int[]> m_initialMatchData 	= new Dictionary<string, int[]>();
	GameObject 	m_matchPrefab;
	level_builder 		m_currLevelBuild;
	
	void Awake(){
		//load matchStick prefab
		m_matchPrefab = (GameObject)Resources.Load("prefabs/matchStickPrefab");
	}
	
	void Start () {
		EventManager.AddTriggerListener(TriggerListener);
	}
	
	void TriggerListener(string p_callerName, EventObject p_event)
	{
		switch(p_event.ID)
		{
			
		case GameTriggerConstant.TRIGGER_CREATE_LEVEL:
			m_currLevelBuild = (level_builder)p_event.data;
			// Cleared first so sticks from a previous level are not in the data sent out.
			m_initialMatchData.Clear();
			m_currLevelBuild.CreatePuzzle(m_currLevelBuild.puzzle, CreateMatchStick, "Puzzle");
			//tell GameCore that matchstickData is available
			EventManager.DispatchTriggerEvent(this.ToString(), GameTriggerConstant.TRIGGER_MATCHDATA, m_initialMatchData);
			break;
		case GameTriggerConstant.TRIGGER_LEVEL_RESET:
			m_initialMatchData.Clear();
			break;
		case GameTriggerConstant.TRIGGER_EXIT_GAME_PLAY:
			m_initialMatchData.Clear();
			break;
		}
	}
	
	/// <summary>
	/// The object name and dictionary key share a pattern, so (3, 5) gives "matchStick3_5", placed
	/// at scene object "edge3_5". A repeated coordinate before the next clear makes Add throw.
	/// </summary>
	public GameObject CreateMatchStick( int p_x, int p_y){
		GameObject _matchObj = (GameObject)Object.Instantiate(m_matchPrefab);
		_matchObj.name = "matchStick"+p_x+"_"+p_y;
		
		int[] _coords = new int[]{p_x, p_y};
		m_initialMatchData.Add("matchStick"+p_x+"_"+p_y, _coords);
		
		_matchObj.transform.localPosition = GameObject.Find("edge"+p_x+"_"+p_y).transform.localPosition;
		return _matchObj;
	}
}

/*
 * Persistent framework singleton. GetInstance creates a "Game Manager" object whose Awake
 * registers the instance, and the static getters forward to the other managers. Each frame, while
 * no scene is active, Update creates a scene manager component whose type is chosen by the loaded
 * level's name. The class also holds a FIFO queue of GameEvents and typed PlayerPrefs wrappers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This class implements the games framework. It handles some framework logic, input and players.
/// </summary>
public sealed class Game : MonoBehaviour
{
	private static Game m_inst;
	/// <summary>
	/// NetworkHTTPInterface reads this to choose which server URL requests go to.
	/// </summary>
	public static bool IS_RELEASED = false;
	
	/// <summary>
	/// The scene's Awake sets this through activeScene; Update creates a scene manager only while
	/// it is null.
	/// </summary>
	private SceneManager m_activeScene;
	private Queue<GameEvent> m_events;
	
	public bool m_useWebComponent;

	public static Game GetInstance()
	{
		if(m_inst == null)
		{
			GameObject o = new GameObject("Game Manager");
			o.AddComponent<Game>();
			
			GameObject p = GameObject.Find("_Game");
			if(p == null)
				p = new GameObject("_Game");
			
			o.transform.parent = p.transform;
		}
		
		// Awake ran inside AddComponent, so m_inst already holds the new component here.
		return m_inst;
	}
	
	public static UIManager GetUIManager()
	{
		return UIManager.GetInstance();
	}
	
	public static DeviceManager GetDeviceManager()
	{
		return DeviceManager.GetInstance();
	}
	
	public static NetworkManager GetNetworkManager()
	{
		return NetworkManager.GetInstance();
	}
	
	public static ILocalizedResource GetLocalizationManager()
	{
		return LocalizationManager.GetInstance();
	}
	
	public static GameHall GetGameHallInstance()
	{
		return GameHall.GetInstance();
	}
	
	void Awake()
	{
		if(m_inst != null)
			Debug.LogError("Game component can only be added once.");
		
		m_inst = this;
		m_events = new Queue<GameEvent>();
		
		DontDestroyOnLoad(this);
		NetworkManager.GetInstance();
	}
	
	void Update()
	{
		if(m_activeScene == null)
		{
			// The level name is looked up as a type. A level "Menu" with a class Menu :
			// SceneManager gets that class, and an unknown name falls back to SceneManager. A name
			// that resolves to any other type returns without creating anything, and the lookup
			// repeats every frame.
			Type t = Type.GetType(Application.loadedLevelName);
			
			if(t == null)
				t = typeof(SceneManager);
			
			if( t != typeof(SceneManager) 
				&& !t.IsSubclassOf(typeof(SceneManager) ) )
				return;
			
			GameObject o = new GameObject("Scene Manager");
			o.AddComponent(t);
			
			GameObject p = GameObject.Find("_Game");
			if(p == null)
				p = new GameObject("_Game");
			
			o.transform.parent = p.transform;
		}
	}
	
	public SceneManager activeScene
	{
		get
		{
			return m_activeScene;
		}
		set
		{
			m_activeScene = value;
		}
	}
	
	public T GetPlayerPref<T>(string p_pref)
	{
		if(typeof(T) == typeof(int))
		{
			// int and float are read natively. Any other T is read as a string and converted, so a
			// missing key gives "" and converting that to bool throws.
			return (T)Convert.ChangeType(PlayerPrefs.GetInt(p_pref), typeof(T));
		}
		
		if(typeof(T) == typeof(float))
		{
			return (T)Convert.ChangeType(PlayerPrefs.GetFloat(p_pref), typeof(T));
		}
		
		return (T)Convert.ChangeType(PlayerPrefs.GetString(p_pref), typeof(T));
	}
	
	public void SetPlayerPref<T>(string p_pref, T p_prefValue)
	{
		if(typeof(T) == typeof(int))  
		{
			PlayerPrefs.SetInt(p_pref, (int)Convert.ChangeType(p_prefValue, typeof(T)));
			return;
		}
		
		if(typeof(T) == typeof(float))
		{
			PlayerPrefs.SetFloat(p_pref, (float)Convert.ChangeType(p_prefValue, typeof(T)));
			return;
		}
		
		// Other types are stored with ToString, so a bool becomes "True", which GetPlayerPref
		// converts back.
		PlayerPrefs.SetString(p_pref, p_prefValue.ToString());
	}
	
	void OnApplicationQuit()
	{

	}
	
	public GameEvent PopEvent()
	{
		// Returns null when the queue is empty.
		if(m_events.Count == 0)
			return null;
		
		return m_events.Dequeue();
	}
	
	public void AddEvent(string p_eventId, object[] p_param)
	{
		GameEvent e = new GameEvent();
		e.eventId = p_eventId;
		e.eventParam = p_param;
		
		m_events.Enqueue(e);
	}
}

using UnityEngine;

/// <summary>
/// This class implements the baseclass all scenes are derived from.
/// The scene scene manager handles some common logic needed by all scenes.
/// </summary>
public class SceneManager : MonoBehaviour {
	
	/// <summary>
	/// The singleton instanse
	/// </summary>
	private static SceneManager m_inst;
	
	/// <summary>
	/// Gets the singleton isntance.
	/// </summary>
	public static SceneManager GetInstance(){
		if(m_inst == null){
			GameObject g = new GameObject("Scene Manager");
			
			g.AddComponent<SceneManager>();
			
			GameObject p = GameObject.Find("_Game");
			if(p == null)
				p = new GameObject("_Game");
				
			g.transform.parent = p.transform;
			
			DontDestroyOnLoad(p);
		}
		
		return m_inst;
	}
	
	public virtual void OnLevelWasLoaded(int level) {
		
	}
	
	// Use this for initialization
	public virtual void Awake ()
	{
		m_inst = this;
		Game.GetInstance().activeScene = this;
	}
	
	// Update is called once per frame
	public virtual void Update () {
		
	}
}

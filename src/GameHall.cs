/// <summary>
/// Bridges a Unity game to an Android-side game hall service. GetInstance lazily builds a
/// persistent "Game Hall" object under a "_Game" root. Its Awake fetches the current activity from
/// UnityPlayer. Every other method then forwards a method name and a string array of arguments to
/// that activity's requestGameHallMethod. GetInstance must run before any other call, because both
/// the static setters and the instance methods use the activity reference that only Awake assigns.
/// </summary>
public class GameHall : UnityEngine.MonoBehaviour {
	public const System.Int32 DEBUGLVL_RELEASE = 0;
	public const System.Int32 DEBUGLVL_RELEASEWITHLOG = 1;
	public const System.Int32 DEBUG = 2;

	public const System.Int32 GAMEHALL_PAGE_PROFILE = 0;
	public const System.Int32 GAMEHALL_PAGE_XPROMOTE = 1;
	public const System.Int32 GAMEHALL_PAGE_DEFAULT = GAMEHALL_PAGE_XPROMOTE;
	
	private static UnityEngine.AndroidJavaClass m_mainJavaClass = null;
	private static UnityEngine.AndroidJavaObject m_mainJavaObj;
	
	private static GameHall _instance;
	
	/// <summary>
	/// AddComponent runs Awake at once, so _instance is set before this returns. DontDestroyOnLoad
	/// on the shared "_Game" root also keeps this child alive across scene loads.
	/// </summary>
	public static GameHall GetInstance(){
		if (_instance == null){
			UnityEngine.GameObject _go = new UnityEngine.GameObject("Game Hall");
			_go.AddComponent<GameHall>();
			UnityEngine.GameObject _nsGame = UnityEngine.GameObject.Find("_Game");
			if (_nsGame == null){_nsGame = new UnityEngine.GameObject("_Game");}
			_go.transform.parent = _nsGame.transform;
			UnityEngine.Object.DontDestroyOnLoad(_nsGame);
		}
		return _instance;
	}
	private void Awake () {
		_instance = this;
		m_mainJavaClass = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer");
		m_mainJavaObj = m_mainJavaClass.GetStatic<UnityEngine.AndroidJavaObject>("currentActivity");
	}
	public static void setDebugLevel(System.Int32 p_lvl){
		m_mainJavaObj.Call("requestGameHallMethod", new System.Object[]{"setDebugLevel",new System.String[]{p_lvl.ToString()}});
	}
	public static void setGameId(System.Int32 p_gid){
		m_mainJavaObj.Call("requestGameHallMethod", new System.Object[]{"setGameId",new System.String[]{p_gid.ToString()}});
	}
    /// <summary>
    /// Sends the id followed by the tags as one string array, so id "a" with tags {"x","y"} goes
    /// out as {"a","x","y"}. An empty tag array sends just the id, and p_tags must not be null.
    /// </summary>
    public System.Boolean submitAchievement(System.String p_id, System.String[] p_tags){
        System.String[] _params = new System.String[p_tags.Length+1];
        _params[0] = p_id;
        for (System.Int32 i=1;i<_params.Length;i++){_params[i] = p_tags[i-1];}
        return m_mainJavaObj.Call<System.Boolean>("requestGameHallMethod", new System.Object[]{"submitAchievement",_params});
	}
	public System.Boolean submitScore(System.String p_score, System.String[] p_tags){
        System.String[] _params = new System.String[p_tags.Length+1];
        _params[0] = p_score;
        for (System.Int32 i=1;i<_params.Length;i++){_params[i] = p_tags[i-1];}
        return m_mainJavaObj.Call<System.Boolean>("requestGameHallMethod", new System.Object[]{"submitScore",_params});
	}
	public void showHall(){
		m_mainJavaObj.Call("requestGameHallMethod", new System.Object[]{"showHall", new System.String[]{}});
	}
	/// <summary>
	/// Expects one of the GAMEHALL_PAGE_* values, which is passed as its decimal string.
	/// </summary>
	public void showHall(System.Int32 p_defaultPage){
		m_mainJavaObj.Call("requestGameHallMethod", new System.Object[]{"showHall", new System.String[]{p_defaultPage.ToString()}});
	}
	
	public System.Boolean setUser(System.String p_username, System.String p_password){
		return m_mainJavaObj.Call<System.Boolean>("requestGameHallMethod", new System.Object[]{"setUser", new System.String[]{p_username,p_password}});
	}
}

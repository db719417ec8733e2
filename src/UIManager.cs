/// <summary>
/// Keeps one persistent manager that turns raw device touches into per-control press, drag, release
/// and reset calls, and gives game code a queue of higher-level UI events. The static Create*
/// methods build UI objects off-screen from resources under "ui/". Controls add events with
/// QueueEvent, and LateUpdate swaps that queue in, so getEvent shows them during the following
/// frame. getEvent first drains the pending device events, hit-testing each against the controls of
/// active groups.
/// </summary>
public sealed class UIManager : UnityEngine.MonoBehaviour {
	public const int EVENT_NONE = 0;
	public const int EVENT_PRESSED = 1;
	public const int EVENT_RELEASED = 2;
	public const int EVENT_DRAGGED = 3;
	
	private static UIManager m_inst;
	private System.Collections.Generic.Dictionary<System.String, UIGroup> m_groups;
	private System.Collections.Generic.Dictionary<System.String, UIControl> m_controls;
	private System.Collections.Generic.Queue<UIEvent> m_events;
	private System.Collections.Generic.Queue<UIEvent> m_nextEvents;
	private UnityEngine.Camera m_uiCamera;
	private UIControl m_lastTouchedControl;
	private System.Boolean m_allowMultitouch;
	
	/// <summary>
	/// Strips the extension by removing the text from the last dot onward, so "SplashScreen.prefab"
	/// loads "ui/SplashScreen". A name without a dot makes Substring(-1) throw. The copy is parked
	/// at y -9000, turned 180 degrees about y and scaled by 100.
	/// </summary>
	private static UnityEngine.GameObject CreateBase(System.String p_src){
		UnityEngine.GameObject _retVal = (UnityEngine.GameObject)UnityEngine.GameObject.Instantiate((UnityEngine.GameObject)UnityEngine.Resources.Load("ui/"+p_src.Replace(p_src.Substring(p_src.LastIndexOf('.')), ""), typeof(UnityEngine.GameObject)));
		_retVal.transform.localPosition = new UnityEngine.Vector3(0,-9000,0.1f);
		_retVal.transform.localEulerAngles = new UnityEngine.Vector3(0,180,0);
		_retVal.transform.localScale = new UnityEngine.Vector3(100,100,100);
		return _retVal;
	}
		
	public static void CreateSplashScreen(){
		UnityEngine.GameObject _go = CreateBase("SplashScreen.prefab");
		_go.name = "UI SplashScreen";
	}
	public static UnityEngine.GameObject CreateCamera(){
		UnityEngine.GameObject _go = new UnityEngine.GameObject("UI Camera");
		_go.transform.localPosition = new UnityEngine.Vector3(0,-9000,0.1f);
		_go.AddComponent<UICamera>();
		return _go;
	}
	public static UnityEngine.GameObject CreateGroup(){
		UnityEngine.GameObject _go = new UnityEngine.GameObject("UI Group");
		_go.transform.localPosition = new UnityEngine.Vector3(0,-9000,0.1f);
		_go.AddComponent<UIGroup>();
		return _go;
	}
	public static UnityEngine.GameObject CreateLabel(){
		UnityEngine.GameObject _go = CreateBase("plane.fbx");
		_go.name = "UI Label";
		_go.AddComponent<UILabel>();
		return _go;
	}
	public static UnityEngine.GameObject CreateButton(){
		UnityEngine.GameObject _go = CreateBase("plane.fbx");
		_go.name = "UI Button";
		_go.AddComponent<UIButton>();
		return _go;
	}
	public static UnityEngine.GameObject CreateImage(){
		UnityEngine.GameObject _go = CreateBase("plane.fbx");
		_go.name = "UI Image";
		_go.AddComponent<UIImage>();
		return _go;
	}
	public static UnityEngine.GameObject CreateRotatingMenu(){
		UnityEngine.GameObject _go = CreateBase("rotating_menus.prefab");
		_go.transform.localEulerAngles = new UnityEngine.Vector3(0,0,-180);
		_go.name = "UI Rotating Menu";
		return _go;
	}
	
	/// <summary>
	/// Awake, run by AddComponent, sets m_inst before this returns. DontDestroyOnLoad on the
	/// "_Game" root keeps this child across scene loads.
	/// </summary>
	public static UIManager GetInstance(){
		if (m_inst == null){
			UnityEngine.GameObject _go = new UnityEngine.GameObject("UI Manager");
			_go.AddComponent<UIManager>();
			UnityEngine.GameObject _nsGame = UnityEngine.GameObject.Find("_Game");
			if (_nsGame == null){_nsGame = new UnityEngine.GameObject("_Game");}
			_go.transform.parent = _nsGame.transform;
			UnityEngine.Object.DontDestroyOnLoad(_nsGame);
		}
		return m_inst;
	}
	
	/// <summary>
	/// Registered groups, controls and pending events, this frame's and the next's, are dropped on
	/// every scene load, so controls from the new scene must register again.
	/// </summary>
	private void OnLevelWasLoaded(System.Int32 level){
		if (m_groups != null){m_groups.Clear();}
		if (m_controls != null){m_controls.Clear();}
		if (m_events != null){m_events.Clear();}
		if (m_nextEvents != null){m_nextEvents.Clear();}
	}
	private void Awake(){
		m_groups = new System.Collections.Generic.Dictionary<System.String, UIGroup>();
		m_controls = new System.Collections.Generic.Dictionary<System.String, UIControl>();
		m_events = new System.Collections.Generic.Queue<UIEvent>();
		m_nextEvents = new System.Collections.Generic.Queue<UIEvent>();
		m_inst = this;
		m_allowMultitouch = false;
	}
	
	/// <summary>
	/// Makes the events queued during this frame the ones getEvent returns next frame. The previous
	/// queue is discarded whether or not it was read.
	/// </summary>
	private void LateUpdate(){
		m_events = m_nextEvents;
		m_nextEvents = new System.Collections.Generic.Queue<UIEvent>();		
	}
	public void QueueEvent(UIEvent p_event){
		// Once more than 1000 events are pending, the oldest is dropped first, so the queue never
		// exceeds 1001.
		if (m_nextEvents.Count > 1000){m_nextEvents.Dequeue();}
		m_nextEvents.Enqueue(p_event);
	}
	
	/// <summary>
	/// Control callbacks for touches run inside this call. The result is peeked, not dequeued, so
	/// every call within a frame returns the same event, or null when none is queued.
	/// </summary>
	public UIEvent getEvent(){
		DeviceEvent _ev = DeviceManager.GetInstance().GetController().GetEvent();
		if (_ev != null){
			while (_ev != null){
				// Element 1 of each device event's parameter array is the touch position as a
				// Vector2.
				UnityEngine.Vector2 _p = (UnityEngine.Vector2)(_ev.m_param as System.Object[])[1];
				if (_ev.m_type == UIManager.EVENT_PRESSED || _ev.m_type == UIManager.EVENT_DRAGGED){
					foreach (UIGroup _g in m_groups.Values){
						if (_g == null || _g.gameObject == null) continue;
						if (_g.gameObject.active == false) continue;
						// A control counts only while it is enabled and has an enabled mesh
						// renderer, either its own or one found in a child.
						foreach (UIControl _c in _g.controls.Values){
							if (_c.enabled == false) continue;
							UnityEngine.MeshRenderer _r  = _c.renderer as UnityEngine.MeshRenderer;
							if (_r == null){_r = _c.GetComponentInChildren<UnityEngine.MeshRenderer>();}
							if (_r == null || _r.enabled == false) continue;
							UnityEngine.Rect _extents = _c.extents;
							// Extents treat y as the top edge, with height going downward. For
							// extents (10,100,50,20), the point (30,90) hits, while (30,105) and
							// (70,90) miss; points exactly on an edge miss.
							if (_p.x > _extents.x && _p.x < _extents.x+_extents.width && _p.y < _extents.y && _p.y > _extents.y-_extents.height){
								// While a control holds the latch, touches over other controls are
								// ignored, so a drag stays with the control it started on.
								if (m_lastTouchedControl != null && _c != m_lastTouchedControl){continue;}
								
								if (_c. lastStatus == UIManager.EVENT_PRESSED || _c.lastStatus == UIManager.EVENT_DRAGGED){
									_c.CallEvent(UIManager.EVENT_DRAGGED, DeviceManager.GetInstance().GetController(), 0, _p);
								}else{
									_c.CallEvent(UIManager.EVENT_PRESSED, DeviceManager.GetInstance().GetController(), 0, _p);
								}
								
								// Images and labels receive the touch but never take the latch.
								if (_c.GetType() != typeof(UIImage) && _c.GetType() != typeof(UILabel)){
									m_lastTouchedControl = _c;
								}
							}else{
								
								// A touch off a control that was pressed or dragged resets it to
								// EVENT_NONE, and frees the latch if that control held it.
								if (_c.lastStatus != UIManager.EVENT_RELEASED && _c.lastStatus != UIManager.EVENT_NONE){
									_c.CallEvent(UIManager.EVENT_NONE, DeviceManager.GetInstance().GetController(), 0, _p);
								}
								
								if (_c == m_lastTouchedControl){
									m_lastTouchedControl = null;
								}
							}
						}
					}
				}else{
					// Any other event type ends the touch. A control still pressed or dragged
					// under the point is released, every control off the point is reset to
					// EVENT_NONE, and then the latch is cleared.
					foreach (UIGroup _g in m_groups.Values){
						if (_g == null || _g.gameObject == null) continue;
						if (_g.gameObject.active == false) continue;
						
						foreach (UIControl _c in _g.controls.Values){
							UnityEngine.MeshRenderer _r = _c.renderer as UnityEngine.MeshRenderer;
							if (_r == null){_r = _c.GetComponentInChildren<UnityEngine.MeshRenderer>();}
							if (_r == null || _r.enabled == false) continue;
							UnityEngine.Rect _extents = _c.extents;
							if (_p.x > _extents.x && _p.x < _extents.x+_extents.width && _p.y < _extents.y && _p.y > _extents.y-_extents.height){
								if (_c.lastStatus == UIManager.EVENT_PRESSED || _c.lastStatus == UIManager.EVENT_DRAGGED){
									_c.CallEvent(UIManager.EVENT_RELEASED, DeviceManager.GetInstance().GetController(), 0, _p);
								}
							}else{
								_c.CallEvent(UIManager.EVENT_NONE, DeviceManager.GetInstance().GetController(), 0, _p);
							}
						}
					}
					m_lastTouchedControl = null;
				}
				_ev = DeviceManager.GetInstance().GetController().GetEvent();
			}
		}
		if (m_events == null || m_events.Count < 1){return null;}
		 return m_events.Peek();
	}
	
	public void enableGroup(System.String p_group, System.Boolean p_enable){
		if (m_groups.ContainsKey(p_group)){
			m_groups[p_group].enabled = p_enable;
		}
	}
	
	public void enableAllGroups(System.Boolean p_enable){
		foreach (System.String _key in m_groups.Keys){
			enableGroup(_key,p_enable);
		}
	}
	
	/// <summary>
	/// Tests every registered control, not only those in active groups, and skips only controls
	/// whose renderer exists and is disabled. Hits use the same edge rule as getEvent, and no hits
	/// give an empty array.
	/// </summary>
	public UIControl[] getHitControls(UnityEngine.Vector2 p_point){
		System.Collections.Generic.List<UIControl> _hitControls = new System.Collections.Generic.List<UIControl>();
		foreach (UIControl _c in m_controls.Values){
			if (_c.renderer != null && _c.renderer.enabled == false)continue;
			UnityEngine.Rect _extents = _c.extents;
			if (p_point.x > _extents.x && p_point.x < _extents.x+_extents.width && p_point.y < _extents.y && p_point.y > _extents.y-_extents.height){
				_hitControls.Add(_c);
			}
		}
		return _hitControls.ToArray();
	}
	
	public UnityEngine.Camera camera{
		get{return m_uiCamera;}
		set{m_uiCamera = value;}
	}
	
	public System.Boolean allowMultitouch{
		get{return m_allowMultitouch;}
		set{m_allowMultitouch = value;}
	}
	
	/// <summary>
	/// Returns the live dictionary rather than a copy, so changes made through it show up in
	/// getHitControls.
	/// </summary>
	public System.Collections.Generic.Dictionary<System.String, UIControl> controls{
		get{return m_controls;}
	}
	
	public System.Collections.Generic.Dictionary<System.String, UIGroup> groups{
		get{return m_groups;}
	}
}

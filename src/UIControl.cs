using System.Collections.Generic;
using UnityEngine;

public abstract partial class UIControl : MonoBehaviour
{
    private int m_lastStatus;
    private int m_lastTouchId;
    private ControllerInterface m_triggeringController;

    //last holds the new/calculated extents
    private Rect m_extents;
    private Vector3 m_pos = Vector3.zero;
    private Vector3 m_rot = Vector3.zero;
    private Vector3 m_scale = Vector3.zero;
	private float m_checkInterval;

    //Execution Queue/deferred execution for firstbypass in ui animation (if the element has an animation and the firstFrame option is enabled)
    private Queue<ControlEvent> m_lateExecute;
    /// <summary>
    /// Event ids: 1 press, 2 release, 3 drag; other ids are ignored.
    /// </summary>
    private void ExecuteEvent(ControlEvent p_event)
    {
        if (p_event.eventId == UIManager.EVENT_PRESSED)
        {
            this.OnPress(p_event);
        }
        else if (p_event.eventId == UIManager.EVENT_RELEASED)
        {
            this.OnRelease(p_event);
        }
        else if (p_event.eventId == UIManager.EVENT_DRAGGED)
        {
            this.OnDrag(p_event);
        }
    }
	
	//Methods
	protected void ComputeExtents()
	{
		//NOTE: Meshes should be as simple as possible because this function
		//does iterate through the entire mesh vertices on every frame an orientation change is noticed.
		
		Vector2 tl = m_vectorTL;
		// The start values come from Start: top-left (max, min) and bottom-right (min, max), so
		// the first real mesh bounds always replace them.
		Vector2 br = m_vectorBR;
	    Vector2 lastFoundTL = m_vectorTL;
	    Vector2 lastFoundBR = m_vectorBR;
		
		//Check if there is a local mesh first
		MeshFilter mf = this.GetComponent<MeshFilter>();
		// The control's own mesh counts only while the control is enabled; child meshes below
		// count whenever their GameObject is active.
		if(mf != null && enabled)
		{
			GetMesh2DRect(mf, out tl, out br);
		    if (tl.x < lastFoundTL.x)
		        lastFoundTL.x = tl.x;

		    if (tl.y > lastFoundTL.y)
		        lastFoundTL.y = tl.y;

		    if (br.x > lastFoundBR.x)
		        lastFoundBR.x = br.x;

		    if (br.y < lastFoundBR.y)
		        lastFoundBR.y = br.y;
			
		}
		
		
		//children can also have meshes or labels. Just check them too then
		//(the search also returns the control's own mesh, which is handled above)
		MeshFilter[] allmf = this.GetComponentsInChildren<MeshFilter>();
		foreach(MeshFilter eachmf in allmf)
		{
			if(!eachmf.gameObject.active || eachmf == mf){ continue; }
			
			GetMesh2DRect(eachmf, out tl, out br);
		    if (tl.x < lastFoundTL.x)
		        lastFoundTL.x = tl.x;

		    if (tl.y > lastFoundTL.y)
		        lastFoundTL.y = tl.y;

		    if (br.x > lastFoundBR.x)
		        lastFoundBR.x = br.x;

		    if (br.y < lastFoundBR.y)
		        lastFoundBR.y = br.y;
		}
		
		//Rebuild Rect with top left and bottom right encompassing points found
		m_calculatedRect.x = lastFoundTL.x;
		m_calculatedRect.y = lastFoundTL.y;
		m_calculatedRect.width = Mathf.Abs(lastFoundBR.x - lastFoundTL.x);
		m_calculatedRect.height = Mathf.Abs(lastFoundBR.y - lastFoundTL.y);		

		m_extents = m_calculatedRect;
	}
	
	/// <summary>
	/// Throws when the UI camera is not registered. Converts the mesh's world-space corners to
	/// screen pixels with the origin at bottom-left.
	/// </summary>
	protected void GetMesh2DRect(MeshFilter p_meshedObject, out Vector2 p_topLeft, out Vector2 p_bottomRight)
	{
		//throw an error here if no uicamera is set
		if (Game.GetUIManager().camera == null)
		    throw new System.Exception("No UI Camera set.");

		//Basic vectors that will be used as pivot for temporary values (top left and bottom right)
		Vector3 tlbase = m_baseVector3;
		Vector3 brbase = m_baseVector3;
		
		//Get the rect that will be converted from world coord to screen coords by the UI camera
		GetMeshExtents(p_meshedObject, out tlbase, out brbase);

		p_topLeft = Game.GetUIManager().camera.WorldToScreenPoint (tlbase);
		p_bottomRight = Game.GetUIManager().camera.WorldToScreenPoint (brbase) ;
	}
	
	#region events
	protected virtual void OnPress(ControlEvent p_event)
	{

	}

	protected virtual void OnRelease(ControlEvent p_event)
	{

	}

	protected virtual void OnDrag(ControlEvent p_event)
	{

	}
	#endregion
	
	
	#region Public Members
    public Rect extents
    {
        get
        {
			// Returns an empty rect while no UI camera is registered, rather than stale extents.
			if(Game.GetUIManager().camera == null)
			{
                return new Rect(0, 0, 0, 0);
			}


			return m_extents;	
        }
    }
    public int lastStatus
    {
        get
        {
            return m_lastStatus;
        }
    }
    public int lastTouchId
    {
        get
        {
            return m_lastTouchId;
        }
    }
    public ControllerInterface lastTriggeringController
    {
        get
        {
            return m_triggeringController;
        }
    }
    public class ControlEvent
    {
        //Attributes
        protected int m_eventId;
        protected ControllerInterface m_sender;
        protected object m_param;
        protected int m_cursorId;

        //Constructor
        public ControlEvent(int p_eventId, ControllerInterface p_sender, int p_cursorId, object p_param)
        {
            this.m_eventId = p_eventId;
            this.m_sender = p_sender;
            this.m_param = p_param;
            this.m_cursorId = p_cursorId;
        }

        //Properties        
        public int eventId
        {
            get { return this.m_eventId; }
        }

        public ControllerInterface sender
        {
            get { return this.m_sender; }
        }

        public int cursorId
        {
            get { return this.m_cursorId; }
        }

        public object param
        {
            get { return this.m_param; }
        }

    }

    protected virtual void Awake()
    {
		m_checkIntervalTime = 1.0f;
    }

    private bool m_isShuttingDown;

    protected virtual void OnApplicationQuit()
    {
        m_isShuttingDown = true;
    }

    /// <summary>
    /// Unregisters, enabled or not, unless quitting. The key "parentName/name" must match the
    /// one used in Start and Update.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (!m_isShuttingDown)
        {
            Game.GetUIManager().controls.Remove(this.transform.parent.name + "/" + this.name);
	        Debug.Log("Destroying object: " + this.name + " m_isShuttingDown: " + m_isShuttingDown);
        }
    }

    protected virtual void Start()
    {
        m_lateExecute = new Queue<ControlEvent>();
	
		// Every control must be a direct child of a UIGroup; the registry key is built from that
		// group's name.
		if(this.transform.parent == null || this.transform.parent.GetComponent<UIGroup>() == null)
		{
		    throw new System.Exception("UIControl " + this.name + " must be parented to a uigroup.");			
		}

        // Duplicate keys are skipped, so two same-named controls under same-named groups keep only
        // the first registration.
        if (!Game.GetUIManager().controls.ContainsKey(this.transform.parent.name + "/" + this.name))
            Game.GetUIManager().controls.Add(this.transform.parent.name + "/" + this.name, this);

        // Initial status 2 matches the release event id, so a new control reads as not pressed.
        m_lastStatus = UIManager.EVENT_RELEASED;

		m_checkInterval = m_checkIntervalTime;

        m_isEnabled = true;

	    m_isVisible = true;

	    m_alpha = 1.0f;

		m_calculatedRect = new Rect(0,0,0,0);
		
		// Reversed sentinels, so any real bounds win the min/max comparisons in ComputeExtents.
		m_vectorTL = new Vector2(float.MaxValue,float.MinValue);
		m_vectorBR = new Vector2(float.MinValue,float.MaxValue);
		
		m_baseVector3 = new Vector3();
    }

    protected float m_checkIntervalTime;

    protected virtual void Update()
    {
        // The parent check and registration are repeated every frame, so a control that was
        // reparented or unregistered throws or registers again.
        if (this.transform.parent == null || this.transform.parent.GetComponent<UIGroup>() == null)
        {
            throw new System.Exception("UIControl " + this.name + " must be parented to a uigroup.");
        }

        if (!Game.GetUIManager().controls.ContainsKey(this.transform.parent.name + "/" + this.name))
            Game.GetUIManager().controls.Add(this.transform.parent.name + "/" + this.name, this);

		//Check if the control has moved, rotated or scaled to update its extents dynamically
		if (this.transform.position.x != m_pos.x ||
    	    this.transform.position.y != m_pos.y ||
    	    this.transform.position.z != m_pos.z ||
    	    this.transform.eulerAngles.x != m_rot.x ||
    	    this.transform.eulerAngles.y != m_rot.y ||
    	    this.transform.eulerAngles.z != m_rot.z ||
    	    this.transform.lossyScale.x != m_scale.x ||
    	    this.transform.lossyScale.y != m_scale.y ||
    	    this.transform.lossyScale.z != m_scale.z)
		{
		    ComputeExtents();
		    m_pos = this.transform.position;
		    m_rot = this.transform.eulerAngles;
		    m_scale = this.transform.lossyScale;
		}

        // With animateFirstBeforeExecuting set and clips present, queued input waits until the
        // animation stops; otherwise it runs in the same frame.
        if (animateFirstBeforeExecuting && this.animation != null && this.animation.GetClipCount() > 0)
        {
            if (this.animation != null && !this.animation.isPlaying)
            {
                while (m_lateExecute.Count > 0)
                    ExecuteEvent(m_lateExecute.Dequeue());
            }
        }
        else
        {
            while (m_lateExecute.Count > 0)
                ExecuteEvent(m_lateExecute.Dequeue());
        }
    }
	
		#region Properties
        public virtual object Value
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = value;
            }
        }

        //Flag if control is enabled.
        public virtual bool enabled
        {
            get
            {
                return m_isEnabled;
            }
            set
            {
                // Only updates the flag; subclasses such as UIButton add visual changes.
                if (!(m_isEnabled == value))
                {
                    m_isEnabled = value;
                }
            }
        }

        public bool visible
        {
            get { return this.m_isVisible; }
            // Toggles this object's and all descendants' renderers. The second list includes this
            // object's own renderers again.
            set
            {
                if (this.m_isVisible != value)
                {
                    Renderer[] renderers;

                    renderers = this.GetComponents<Renderer>();
                    foreach (Renderer rend in renderers)
                    {
                        rend.enabled = value;
                    }

                    renderers = this.GetComponentsInChildren<Renderer>();
                    foreach (Renderer rend in renderers)
                    {
                        rend.enabled = value;
                    }
                    this.m_isVisible = value;
                }
            }
        }

        /// <summary>
        /// Unbound alpha value that is associated with the UI Control colour scheme.
        /// Used for UI Transitions and other draw calls where alpha as a colour value is preferred.
        /// </summary>
        public virtual float alpha
        {
            get
            {
                return m_alpha;
            }
            set
            {
                m_alpha = value;
            }
        }
		#endregion
	
	/// <summary>
	/// The parent container notifies all of its child controls of the occurring events.
	/// </summary>
	/// <param name="p_event"></param>
	/// <param name="p_controller"></param>
	/// <param name="p_touchId"></param>
	/// <param name="p_cursorPos"></param>
	public void CallEvent(int p_event, ControllerInterface p_controller, int p_touchId, Vector2 p_cursorPos)
	{
		m_lastStatus = p_event;
		m_triggeringController = p_controller;
		m_lastTouchId = p_touchId;
		
		m_lateExecute.Enqueue(new ControlEvent(p_event, p_controller, p_touchId, new object[] { this, p_cursorPos }));
	}
	
	public virtual void Refresh()
	{
		
	}

    protected object m_value;
    protected bool m_isVisible;
    protected bool m_isEnabled;
	protected float m_alpha;

    public bool animateFirstBeforeExecuting = false;
	
	//Attributes
    private Rect m_calculatedRect;
    private Vector2 m_vectorTL;
    private Vector2 m_vectorBR;
    private Vector3 m_baseVector3;
    #endregion
}

public class UIEvent
{
    //Attributes
    protected string m_eventId;
    protected ControllerInterface m_sender;
    protected object m_param;
    protected int m_cursorId;

    //Constructor
    public UIEvent(string p_eventId, ControllerInterface p_sender, int p_cursorId, object p_param)
    {
        this.m_eventId = p_eventId;
        this.m_sender = p_sender;
        this.m_param = p_param;
        this.m_cursorId = p_cursorId;
    }

    //Properties        
    public string eventId
    {
        get { return this.m_eventId; }
    }

    public ControllerInterface sender
    {
        get { return this.m_sender; }
    }

    public int cursorId
    {
        get { return this.m_cursorId; }
    }

    public object param
    {
        get { return this.m_param; }
    }

    public string paramAsString
    {
        get 
		{ 
			// Non-list params use ToString. List items are joined with no separator, so {"play",
			// 1} becomes "play1". A null param throws.
			if (!(m_param is System.Collections.IList)) 
				return m_param.ToString(); 
		
			string paramStr = string.Empty;
			foreach (object paramObj in (m_param as System.Collections.IList))
            {
                paramStr += paramObj.ToString();
            }
			
			return paramStr;
		}
    }
}

/*
 * Scrollable text label drawn by OnGUI inside the control's screen extents. Update handles
 * dragging and swipe inertia on the first touch and sets the flag that lets OnGUI draw. OnGUI
 * draws using the rectangle from its previous call, then recomputes that rectangle from extents.
 * The font is loaded by name with a "_HI" or "_LO" suffix chosen from the screen size.
 */
using System;
using UnityEngine;

public class UILabel : UIControl
{
    private Rect correctedRect = new Rect();
    Vector2 m_scrollPos = new Vector2();
    Vector2 m_startPos = Vector2.zero;

    //Attributes
    private string m_font;
    private GUIStyle m_style;
	private float m_width;
	private float m_height;
    
	protected override void Awake()
	{
		// Replaces the base Awake without calling it, so this is the only interval set. The style
		// exists from here on, so font, colour and alignment can be set before Start.
		m_checkIntervalTime = 0.1f;
		m_style = new GUIStyle();
	}
    protected override void Start()
    {
        base.Start();
		m_style.font = LocalizationManager.GetInstance() != null ? LocalizationManager.GetInstance().getFont(m_font + (isHiRes ? "_HI" : "_LO")) : null;
        m_style.alignment = TextAnchor.UpperLeft;
        m_style.wordWrap = true;
        this.renderer.material = new Material(Shader.Find("GUI/Text Shader"));
        // A default Color is all zeros, alpha included.
        this.renderer.material.color = new Color();
        m_scrollPos = Vector2.zero;

        InitLabel();
    }
    private static bool isHiRes
    {
        get
        {
            //virtual size: 480 x 320
            float baseWidth = 0;
            float baseHeight = 0;

            // In portrait the base size is swapped, so the ratios compare against 320 x 480.
            if (Screen.width > Screen.height)
            {
                baseWidth = BASE_WIDTH;
                baseHeight = BASE_HEIGHT;
            }
            else
            {
                baseHeight = BASE_WIDTH;
                baseWidth = BASE_HEIGHT;
            }

            float widthRatio = Screen.width / baseWidth;
            float heightRatio = Screen.height / baseHeight;

            // Example: 960 x 640 gives 2 + 2 = 4, which is hi-res; 480 x 320 gives exactly 2,
            // which is not greater, so it is low-res.
            return widthRatio + heightRatio > 2.0f;
        }
    }
    const float BASE_WIDTH = 480f;
    const float BASE_HEIGHT = 320f;
    //Methods
    protected override void Update()
    {
        base.Update();

        m_drawUI = false;
        // Returning here leaves m_drawUI false, so OnGUI does not draw a disabled label.
        if (!m_isEnabled)
            return;

        if (Input.touchCount > 0)
        {
            Touch t = Input.touches[0];

            // While a touch that began on the label is held, its vertical movement scrolls the
            // view. Screen y grows upwards and GUI y grows downwards, hence the subtraction.
            if (m_touchDown)
            {
                m_scrollPos.y -= t.deltaPosition.y;
            }

            switch (t.phase)
            {
                case TouchPhase.Began:
                    // Flips the touch into GUI coordinates with a top-left origin, to match
                    // correctedRect.
                    Vector2 p = new Vector2(t.position.x, Screen.height - t.position.y);
                    if (correctedRect.Contains(p))
                    {
                        m_startPos = t.position;
                        m_startTime = Time.time;
                        m_touchDown = true;
                    }
                    break;
                case TouchPhase.Ended:
                    // Only a touch that began on the label can swipe it.
                    if (m_touchDown)
                    {
                        m_swipeTime = Time.time - m_startTime;

                        m_swipeDist = (t.position - m_startPos).magnitude;

                        // A swipe needs more than 0.005 s and more than 80 pixels; the sign of its
                        // vertical travel sets the inertia direction.
                        if (m_swipeTime > 0.005f && m_swipeDist > 80)
                        {
                            m_swipeDirection = Mathf.Sign((t.position - m_startPos).y);
                        }
                    }
                    m_touchDown = false;
                    break;
                default:
                    break;
            }
        }

        // Inertia runs every frame after a swipe, with or without a touch. The distance shrinks by
        // 5 per frame, and each step is distance over time times 0.005. Example: 200 pixels in 0.5
        // s gives a first step of 195 / 0.5 * 0.005 = 1.95, and the inertia lasts 24 frames until
        // the distance reaches 80.
        float val = m_swipeDist / m_swipeTime * 0.0005f;
        if (m_swipeTime > 0.005f && m_swipeDist > 80 && val >= 0)
        {
            m_swipeDist -= 5;
            m_scrollPos.y -= ((m_swipeDist / m_swipeTime)) * m_swipeDirection * 0.005f;
        }

        m_drawUI = true;
    }

    private bool m_drawUI;

    private float m_startTime;
    private float m_swipeTime;
    private float m_swipeDist;
    private float m_swipeDirection;
    private bool m_touchDown;

    protected void OnGUI()
    {
        if (m_drawUI && m_isVisible)
        {
            GUILayout.BeginArea(correctedRect);
            m_scrollPos = GUILayout.BeginScrollView(m_scrollPos, GUILayout.Width(correctedRect.width), GUILayout.Height(correctedRect.height));
            // The cast needs m_value to be a string or null.
            GUILayout.Label((string)m_value, m_style);
            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }

        if (!m_isVisible)
            return;

        if (!enabled)
            return;

        if (m_value != null && m_value.ToString().Trim() != string.Empty)
        {
			// Sets the scrollbar width on the current GUI skin, which other OnGUI code using that
			// skin also sees.
			GUI.skin.verticalScrollbar.fixedWidth = 3;
            correctedRect = extents;
            // extents is in screen pixels with a bottom-left origin and its y at the top edge.
            // This converts it to GUI space and adds a 2-pixel margin at the top.
            correctedRect.y = Screen.height - correctedRect.y - 2;
            correctedRect.height = correctedRect.height + 2;
		}
    }
    protected override void OnRelease( ControlEvent p_event )
    {
        base.OnRelease(p_event);

    }
	
	public string Value 
	{ 
		get { return this.m_value as string; } 
		set { this.m_value = value; } 
	}

    public string font
    {
        get { return m_font; }
        set
        {
            // Stores the plain name; the "_HI" or "_LO" suffix is added when the font is loaded,
            // here and in Start.
            this.m_font = value;
			this.m_style.font = LocalizationManager.GetInstance() != null ? LocalizationManager.GetInstance().getFont(this.m_font + (isHiRes ? "_HI" : "_LO")) : null;
        }
    }

    public Color fontColor
    {
        set
        {
            this.m_style.normal.textColor = value;
        }
    }

    public TextAnchor alignment
    {
        get { return m_style.alignment; }
        set { m_style.alignment = value; }
    }

    /// <summary>
    /// Stops any inertia, clears the touch state and scrolls back to the top. The label stays
    /// hidden until the next Update sets m_drawUI.
    /// </summary>
    public void InitLabel()
    {
        m_startPos = Vector2.zero;

        m_startTime = 0;
        m_swipeTime = 0;
        m_swipeDist = 0;
        m_swipeDirection = 0;
        m_touchDown = false;
        m_drawUI = false;
        m_scrollPos = Vector2.zero;
        m_startPos = Vector2.zero;

    }
	
	public float scrollWidth
	{
		get{return m_width;}
		set{m_width = value;}
	}
	
	public float scrollHeight
	{
		get{return m_height;}
		set{m_height = value;}
	}
}

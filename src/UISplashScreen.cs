/*
 * Splash screen drawn by OnGUI. It shows a full-screen image plus an overlay animated from an 8 x
 * 8 sheet of screen-sized frames, and loads "Main Menu" once Time.time passes 4 s.
 */
using UnityEngine;

public class UISplashScreen : UIControl
{
	//Specific attributes for the Splash Screen
	//Custom logos, timers and animations.
	private Rect m_rectImage = new Rect();
	private Rect m_rectSmokeGlow = new Rect();
	private bool m_isAnim;
	private float m_timer;
	private float m_frameTime;
	private float m_splashTime = 4.0f;
	public Texture m_imgSmokeglow;
	public Texture m_img;
	
	#region MonoBehaviour methods
	protected virtual new void Awake()
	{
		m_isAnim = true;
		
		m_timer = 10f;
		m_frameTime = .1f;
		
		m_rectImage = new Rect(0, 1, Screen.width, Screen.height);
		
		m_rectSmokeGlow = new Rect(0, 0, Screen.width * 8, Screen.height * 8);
	}
	
	protected virtual new void OnGUI()
	{
		if(m_isAnim)
		{
			m_timer -= Time.deltaTime;
			
			m_frameTime -= Time.deltaTime;
			
			// Every 0.1 s the overlay shifts one column left. At -8 widths it drops to the next
			// row, and after the eighth row it wraps to the first frame, 64 frames in all.
			if(m_frameTime <= 0)
			{
				m_rectSmokeGlow.x -= Screen.width;
				
				if(m_rectSmokeGlow.x == -Screen.width * 8)
				{
					if(m_rectSmokeGlow.y > -Screen.height * 7)
					{
						m_rectSmokeGlow.x = 0;
						m_rectSmokeGlow.y -= Screen.height;
					}
					else
					{
						m_rectSmokeGlow.x = 0;
						m_rectSmokeGlow.y = 0;
					}
				}
				
				m_frameTime = .1f;
			}
			
			if(m_timer < 0){ m_timer = 10f; }
		}
		
		GUI.DrawTexture (m_rectImage, m_img);
        GUI.DrawTexture (m_rectSmokeGlow, m_imgSmokeglow);
		
		// Time.time counts from application start, not from scene load.
		if(Time.time > m_splashTime)
		{
			Application.LoadLevel("Main Menu");
		}
	}
	
	#endregion
	
	/// <summary>
	/// Restarts the overlay from its first frame.
	/// </summary>
	public void Play()
	{
		m_isAnim = true;
		
		m_timer = 10f;
		
		m_frameTime = .1f;
		
		m_rectSmokeGlow = new Rect(0, 0, Screen.width * 8, Screen.height * 8);
	}
}

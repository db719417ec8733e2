/*
 * Turns touches into controller events each frame. A finger's first Began or Moved touch queues
 * PRESSED and starts tracking that finger, later ones queue DRAGGED, and Ended or Canceled queues
 * RELEASED and stops tracking it. Text input goes through TouchScreenKeyboard.
 */
using UnityEngine;

/// <summary>
/// This class is the default implementation for interacting with input from a local android device.
/// </summary>
public class LocalAndroidInterface : ControllerInterface
{
	/// <summary>
	/// Holds the ids of fingers that are currently down; this is what separates PRESSED from
	/// DRAGGED.
	/// </summary>
	private System.Collections.Generic.List<int> m_draggingFingers = new System.Collections.Generic.List<int>();
	private Vector2 m_prevCursorPos;
	
	private bool m_isKeyboardShown;
	
	private TouchScreenKeyboard m_keyboard;
	
	protected override void Start()
	{
		base.Start();
		
		m_isKeyboardShown = false;
		Input.multiTouchEnabled = true;
		
		// The keyboard is opened and then hidden so m_keyboard is never null when getKeyboardText
		// reads it.
		m_keyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default);
		m_keyboard.active = false;
	}
	
	protected virtual void Update()
	{
		// android multi input system
		
		foreach(Touch touch in Input.touches)
		{
			// Stationary touches queue nothing.
			if(touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved)
			{
				if(m_draggingFingers.Contains(touch.fingerId))
				{
					this.QueueEvent(ControllerInterface.EVENT_DRAGGED, this, touch.fingerId, touch.position);
				}
				else
				{
					this.QueueEvent(ControllerInterface.EVENT_PRESSED, this, touch.fingerId, touch.position);
					m_draggingFingers.Add(touch.fingerId);
				}
			}
			else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				this.QueueEvent(ControllerInterface.EVENT_RELEASED, this, touch.fingerId, touch.position);
				m_draggingFingers.Remove(touch.fingerId);
			}
		}
	}
	
	public override void ShowKeyboard(bool p_show)
	{
		m_isKeyboardShown = p_show;
		
		if(p_show)
			m_keyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default);
		else
			m_keyboard.active = p_show;
	}
	
	public override bool isKeyboardShown()
	{
		return m_isKeyboardShown;
	}
	
	public override string getKeyboardText()
	{
		return m_keyboard.text;
	}
}

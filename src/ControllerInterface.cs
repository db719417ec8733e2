/*
 * Base class for input sources. Subclasses turn device input into DeviceEvents through QueueEvent,
 * and consumers drain them in order with GetEvent. The keyboard methods are empty defaults for
 * subclasses to override.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This class implements device input for interacting with the game. Custom device input should be implemented by deriving from this class.
/// </summary>

public abstract class ControllerInterface : MonoBehaviour
{
	public const int EVENT_PRESSED = 1;
	public const int EVENT_RELEASED = 2;
	public const int EVENT_DRAGGED = 3;
	
	/// <summary>
	/// Created in Start, so GetEvent returns null before Start has run.
	/// </summary>
	protected Queue<DeviceEvent> m_controllerEvents;
	
	protected virtual void Start()
	{
		m_controllerEvents = new Queue<DeviceEvent>();
	}
	
	protected void QueueEvent(int p_event, ControllerInterface p_controller, int p_cursorId, Vector2 p_pos)
	{
		DeviceEvent e = new DeviceEvent();
		e.m_type = p_event;
		e.m_controller = p_controller;
		// Consumers read m_param as an object[] of {cursor id, Vector2 position}.
		e.m_param = new object[2]{p_cursorId, p_pos};
		
		m_controllerEvents.Enqueue(e);
		
		// Caps the backlog at 10: the eleventh event pushes out the oldest unread one.
		if(m_controllerEvents.Count > 10)
			m_controllerEvents.Dequeue();
	}
	
	public DeviceEvent GetEvent()
	{
		if(m_controllerEvents == null)
			return null;
		if(m_controllerEvents.Count < 1)
			return null;
		
		return m_controllerEvents.Dequeue();
	}
	
	public virtual void ShowKeyboard(bool p_show)
	{
		
	}
	
	public virtual bool isKeyboardShown()
	{
		return false;
	}
	
	public virtual string getKeyboardText()
	{
		return string.Empty;
	}
}

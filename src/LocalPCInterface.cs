/*
 * Emulates touch with the left mouse button as cursor id 0, and builds text from typed characters
 * while the keyboard flag is set.
 */
using UnityEngine;

public class LocalPCInterface : ControllerInterface
{
	private bool m_isDragging;
	private Vector2 m_prevCursorPos;
	
	private string m_keyboardText;
	private bool m_isKeyboardShown;
	
	protected override void Start()
	{
		base.Start();
		m_isKeyboardShown = false;
	}
	
	protected virtual void Update()
	{
		if(Input.GetMouseButton(0))
		{
			if(m_isDragging)
			{
				this.QueueEvent(ControllerInterface.EVENT_DRAGGED, this, 0, Input.mousePosition);
			}
			else
			{
				this.QueueEvent(ControllerInterface.EVENT_PRESSED, this, 0, Input.mousePosition);
				m_isDragging = true;
			}
		}
		else
		{
			// While the button is up, RELEASED is queued every frame, so an idle mouse fills the
			// queue up to its cap.
			this.QueueEvent(ControllerInterface.EVENT_RELEASED, this, 0, Input.mousePosition);
			m_isDragging = false;
		}

		if(m_isKeyboardShown)
		{
			foreach(char c in Input.inputString)
			{
				if(c == "\b"[0])
				{
					// Backspace on empty text is ignored.
					if(m_keyboardText.Length != 0)
						m_keyboardText = m_keyboardText.Substring(0, m_keyboardText.Length - 1);
				}
				else
				{
					// Enter characters are dropped, so the text stays on one line.
					if(c != '\n' && c != '\r')
						m_keyboardText += c;
				}
			}
		}
		else
		{
			// Hiding the keyboard clears the text, so each show starts empty.
			m_keyboardText = string.Empty;
		}
	}
	
	public override void ShowKeyboard(bool p_show)
	{
		m_isKeyboardShown = p_show;
	}
	
	public override bool isKeyboardShown()
	{
		return m_isKeyboardShown;
	}
	
	public override string getKeyboardText()
	{
		return m_keyboardText;
	}
}

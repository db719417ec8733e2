using UnityEngine;

/// <summary>
/// This class implements a class for framework events.
/// </summary>
public class GameEvent
{
	/// <summary>
	/// Data holder with an id and parameters, queued by Game.AddEvent.
	/// </summary>
	private string m_id;
	private object[] m_param;
	
	public string eventId
	{
		get
		{
			return m_id;
		}
		set
		{
			m_id = value;
		}
	}
	
	public object[] eventParam
	{
		get
		{
			return m_param;
		}
		set
		{
			m_param = value;
		}
	}
}

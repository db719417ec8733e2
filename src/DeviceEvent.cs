using UnityEngine;

/// <summary>
/// This class implements an event structure to be used by the device input code.
/// </summary>
public class DeviceEvent
{
	public int m_type;
	public MonoBehaviour m_controller;
	/// <summary>
	/// Holds an object[] of {cursor id, position} for controller events and the reply string for
	/// network events.
	/// </summary>
	public object 		m_param;
}

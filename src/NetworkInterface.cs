/*
 * Abstract networking base. Subclasses implement sendRequest and report results through a bounded
 * event queue, which callers drain with GetEvent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This class implements an interface for interacting with networking.
/// The current implementation send networking requests using a HTTP protocol.
/// </summary>
public abstract class NetworkInterface : MonoBehaviour
{
	/// <summary>
	/// The numeric value is sent as the request's function id and returned as the event type.
	/// </summary>
	public enum MessageTypes
	{
		Login = 0,
		JoinRoom = 1,
		LeaveRoom = 2,
		GetRooms = 3,
		SetPlayerState = 5,
		KeepAlive = 6,
		CreateRoom = 7,
		SetRoomState = 8,
		GetRoomStatus = 9, 
		GetShopItems = 10,
		GetEvents = 11,
		GetLeaderboards = 12,
		AddLeaderboardEntry = 13,
		GameSpecific = 99
	}
	
	public abstract void sendRequest(MessageTypes p_msg, int p_gid, string p_to, string[] p_param);
	
	/// <summary>
	/// Created in Start, so GetEvent returns null until Start has run.
	/// </summary>
	protected Queue<DeviceEvent> m_networkEvents;
	
	protected virtual void Start()
	{
		m_networkEvents = new Queue<DeviceEvent>();
	}
	
	protected void QueueEvent(int p_event, NetworkInterface p_controller, object p_param)
	{
		DeviceEvent e = new DeviceEvent();
		e.m_type = p_event;
		e.m_controller = p_controller;
		e.m_param = p_param;
		
		m_networkEvents.Enqueue(e);
		
		// Keeps at most 10 unread events; a newer reply pushes out the oldest one.
		if(m_networkEvents.Count > 10)
			m_networkEvents.Dequeue();
	}
	
	public DeviceEvent GetEvent()
	{
		if(m_networkEvents == null)
			return null;
		if(m_networkEvents.Count < 1)
			return null;
		
		return m_networkEvents.Dequeue();
	}
}

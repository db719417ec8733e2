/*
 * Singleton component created on demand under a "_Game" object that is kept across scene loads. It
 * keeps one controller keyed by the device's unique identifier and one network interface keyed by
 * the local IP address. Each is created as a child object on its first Get call.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class implements a device interface for interacting with the underlying device. This class handles input from various controller interfaces.
/// </summary>
public sealed class DeviceManager : MonoBehaviour
{
	private static DeviceManager m_inst;
	
	private static Dictionary<string, ControllerInterface> m_controllers;
	private static Dictionary<string, NetworkInterface> m_networkInterfaces;
	
	public static DeviceManager GetInstance()
	{
		if(m_inst == null)
		{
			GameObject o = new GameObject("Device Manager");
			// AddComponent runs Awake at once, so the static dictionaries exist before GetInstance
			// returns.
			m_inst = o.AddComponent<DeviceManager>();
			
			GameObject p = GameObject.Find("_Game");
			if(p == null)
				p = new GameObject("_Game");
			
			o.transform.parent = p.transform;
			
			DontDestroyOnLoad(p);
		}
			
		return m_inst;
	}
	
	void Awake()
	{
		// The dictionaries are static but are replaced on every Awake, so another DeviceManager
		// instance would drop entries already registered.
		m_controllers = new Dictionary<string, ControllerInterface>();
		m_networkInterfaces = new Dictionary<string, NetworkInterface>();
	}
	
	public void CreateControllerInterface()
	{
		if(m_controllers.ContainsKey(SystemInfo.deviceUniqueIdentifier))
			return;
		
		GameObject o = new GameObject(SystemInfo.deviceUniqueIdentifier);
		// The controller is always LocalAndroidInterface, whatever the platform; the dictionary
		// stores it as its ControllerInterface base.
		o.AddComponent<LocalAndroidInterface>();
		o.transform.parent = transform;
		m_controllers.Add(SystemInfo.deviceUniqueIdentifier, o.GetComponent<ControllerInterface>());
	}
	
	public ControllerInterface GetController()
	{
		if(!m_controllers.ContainsKey(SystemInfo.deviceUniqueIdentifier))
			this.CreateControllerInterface();
		
		return m_controllers[SystemInfo.deviceUniqueIdentifier];
	}
	
	public void CreateNetworkInterface<T>() where T : NetworkInterface
	{
		// When the IP address changes, a new interface is created and the old child object stays.
		if(m_networkInterfaces.ContainsKey(Network.player.ipAddress))
			return;
		
		GameObject o = new GameObject(Network.player.ipAddress);
		o.AddComponent<T>();
		
		o.transform.parent = transform;
		m_networkInterfaces.Add(Network.player.ipAddress, o.GetComponent<T>());
	}
	
	public NetworkInterface GetNetworkInterface()
	{
		if(!m_networkInterfaces.ContainsKey(Network.player.ipAddress))
		{
			// When no interface exists yet, the default is the HTTP implementation.
			CreateNetworkInterface<NetworkHTTPInterface>();
		}
		
		return m_networkInterfaces[Network.player.ipAddress];
	}
}

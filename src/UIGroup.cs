/*
 * Container for UIControls. It registers itself by name with the UI manager and rebuilds its
 * name-to-control map from its children every frame. It hides itself by moving offscreen and
 * deactivating.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIGroup : MonoBehaviour
{
	// Attributes
	private Dictionary<string, UIControl> m_controls;
	
	// Properties
	public Dictionary<string, UIControl> controls
	{
		get{ return this.m_controls; }
	}
	
	public bool enabled
	{
		get 
		{ 
		    return this.gameObject.active; 
		}
		
		set 
		{ 
	        foreach (var kvp in controls)
	        {
	            // Labels are switched through the UI manager, using the "groupName/controlName"
	            // key that UIControl registers under.
	            if (kvp.Value.GetType() == typeof(UILabel))
	            {
	                //Enable or disable labels
	                UIManager.GetInstance().controls[this.name + "/" + kvp.Key].enabled = value;
	            }
	        }

	        // A disabled group moves to (0, -1000, -1000); an enabled one goes back to (0, 0, 1).
	        this.transform.localPosition = new Vector3(0, value ? 0 : -1000, value ? 1 : -1000);
	        this.gameObject.active = value;
		}
	}

    private bool m_isShuttingDown;
	
	//Methods
    void OnApplicationQuit()
    {
        m_isShuttingDown = true;
    }
	
	void Start()
	{
		m_controls = new Dictionary<string, UIControl>();
		
		Game.GetUIManager().groups.Add(this.name, this);
	}
	
	void Update()
	{
		if(!Game.GetUIManager().groups.ContainsKey(this.name))
		{
			Game.GetUIManager().groups.Add(this.name, this);
		}
	
		UIControl[] controls = this.GetComponentsInChildren<UIControl>();
	
		// Add throws if two descendant controls share a name, nested ones included.
		Dictionary<string, UIControl> copycontrols = new Dictionary<string, UIControl>();
		foreach(UIControl uc in controls)
		{
			copycontrols.Add(uc.name, uc);
		}
		
		m_controls = copycontrols;
	}
	
	void OnDestroy()
	{
	    // Only an active group is removed, because enabled reads gameObject.active.
	    if (!m_isShuttingDown && enabled)
	    {
	        Game.GetUIManager().groups.Remove(this.name);
	        Debug.Log("Destroying object: " + this.name + " m_isShuttingDown: " + m_isShuttingDown);
	    }
	}
}

using System;
using UnityEngine;

/*
 * EventManager script <ver 0.1>
 * Script to handle game events trigerring
 * Use this script to trigger any changes for an object
 */
public static class EventManager
{
    /// <summary>
    /// All listeners share this one static event; handlers stay registered until removed.
    /// </summary>
    private static event EventHandler OnExternalHandler;
    /*
     * Dispatch eventArgs
     */
    public static void DispatchTriggerEvent(string p_callerName, GameTriggerConstant p_eventID, object p_eventData)
    {
        EventObject e   = new EventObject();
        
        e.ID            = p_eventID;
        e.data          = p_eventData;

        // Nothing is sent when no listener is registered; the caller name is passed as the event
        // sender.
        if (OnExternalHandler != null)
            OnExternalHandler(p_callerName, e);            
    }
    /*
     * Dispatch Simple Event Only
     */
    public static void DispatchTriggerEvent(string p_callerName, GameTriggerConstant p_eventID)
    {
        EventObject e   = new EventObject();
        
        e.ID            = p_eventID;
        // Simple events carry an empty string rather than null, so handlers can read data without
        // a null check.
        e.data          = string.Empty;

        if (OnExternalHandler != null)
            OnExternalHandler(p_callerName, e);            
    }
    /*
     * Add custom function to EventManager
     * param: function added must have (string, EventObject)
     */
    public static void AddTriggerListener(EventHandler p_function)
    {
        OnExternalHandler += p_function;
    }
    /*
     * Remove custom function to EventManager
     * param: function added must have (string, EventObject)
     */
    public static void RemoveTriggerListener(EventHandler p_function)
    {
        OnExternalHandler -= p_function;
    }
}

/// <summary>
/// Passed through the EventHandler argument, so handlers must cast it back to EventObject.
/// </summary>
public class EventObject
{
    public GameTriggerConstant ID
    {
        get;
        set;
    }
    public object data
    {
        get;
        set;
    }
}

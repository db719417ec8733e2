/// <summary>
/// The handler of EventManager's event: the caller's name and the event with its data.
/// </summary>
public delegate void EventHandler(string p_callerName, EventObject p_event);

/// <summary>
/// Plain data holder for one network event: an id, the owning connection, a timestamp and an
/// untyped parameter object. The parameterless constructor leaves the id, owner and parameters null
/// until they are set.
/// </summary>
public class NetworkEvent{
	private NetworkConnection m_owner;
	private System.String m_event_id;
	private System.DateTime m_eventDate;
	private System.Object m_params;
	
	public NetworkEvent(){}
	public NetworkEvent(System.String p_eventId, NetworkConnection p_owner, System.DateTime p_eventDate, System.Object p_params){
		owner = p_owner;
		eventId = p_eventId;
		eventDate = p_eventDate;
		eventParams = p_params;
	}
	
	public System.String eventId{
		get{return m_event_id;}
		set{m_event_id = value;}
	}
	public NetworkConnection owner{
		get{return m_owner;}
		set{m_owner = value;}
	}
	public System.Object eventParams{
		get{return m_params;}
		set{m_params = value;}
	}
	public System.DateTime eventDate{
		get{return m_eventDate;}
		set{m_eventDate = value;}
	}
}

/// <summary>
/// Component that only stores a state number and a user name behind read-write properties.
/// </summary>
public class NetworkConnection : UnityEngine.MonoBehaviour{
	protected System.Int32 m_state;
    protected System.String m_userName;
	
	public System.Int32 state{
		get{return m_state;}
		set{m_state = value;}
	}
	public System.String userName{
		get{return m_userName;}
		set{m_userName = value;}
	}
}

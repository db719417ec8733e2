/// <summary>
/// Component whose Start and Update are empty, so it has no behaviour.
/// </summary>
public class ListenerTapjoy : UnityEngine.MonoBehaviour {
	void Start () {	
	}	
	void Update () {		
	}
}

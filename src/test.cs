using UnityEngine;

/// <summary>
/// Start does nothing, so attaching this component adds no behaviour.
/// </summary>
public class test : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
}

/// <summary>
/// Draws an empty GUILayout scroll view over the control's extents on each GUI pass, and keeps its
/// scroll position between frames.
/// </summary>
public class UIScrollview : UIControl {
	private UnityEngine.Vector2 m_scrollPos = new UnityEngine.Vector2();
	
	protected override void Start(){
		base.Start();
		m_scrollPos = UnityEngine.Vector2.zero;
	}
	
	protected void OnGUI(){
		UnityEngine.Rect _r = this.extents;
		// GUI y runs down from the top, so the top edge is flipped: a screen height of 480 and an
		// extents y of 400 give 78.
		_r.y = UnityEngine.Screen.height-_r.y-2;
		_r.height += 2;
		UnityEngine.GUILayout.BeginArea(_r);
		m_scrollPos = UnityEngine.GUILayout.BeginScrollView(m_scrollPos,UnityEngine.GUILayout.Width(_r.width),UnityEngine.GUILayout.Height(_r.height));
		UnityEngine.GUILayout.EndScrollView();
		UnityEngine.GUILayout.EndArea();
	}
	
	protected override void OnRelease(UIControl.ControlEvent p_event){
		base.OnRelease(p_event);
	}
}

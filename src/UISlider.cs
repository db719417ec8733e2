/// <summary>
/// Turns touches into UI events. Each drag queues "drag" with its movement, and a quick release in
/// place queues "click" with the position.
/// </summary>
public class UISlider : UIControl {
	private System.Single m_pressTime;
	private UnityEngine.Vector2 m_prevMousePos;
	private UnityEngine.Vector2 m_pressMousePos;
	
	protected override void OnPress(UIControl.ControlEvent p_event){
		base.OnPress(p_event);
		System.Object[] _p = p_event.param as System.Object[];
		// The press position is kept twice. m_pressMousePos stays fixed for the click test, while
		// m_prevMousePos follows each drag.
		m_prevMousePos = (UnityEngine.Vector2)_p[1];
		m_pressMousePos = m_prevMousePos;
		m_pressTime = UnityEngine.Time.time;
	}
	protected override void OnRelease(UIControl.ControlEvent p_event){
		base.OnRelease(p_event);
		System.Object[] _p = p_event.param as System.Object[];
		System.Single _curTime = UnityEngine.Time.time;
		UnityEngine.Vector2 _pos = (UnityEngine.Vector2)_p[1];
		UnityEngine.Vector2 _mouseDelta = _pos - m_pressMousePos;
		// A click needs a release within 0.2 seconds at the press position; a drag away from it
		// suppresses it.
		if (_curTime - m_pressTime < .2f && _mouseDelta.x == 0 && _mouseDelta.y == 0){
			Game.GetUIManager().QueueEvent(new UIEvent("click", this.lastTriggeringController, this.lastTouchId, new System.Object[]{this.name,_pos}));
		}
	}
	
	protected override void OnDrag(UIControl.ControlEvent p_event){
		base.OnDrag(p_event);
		System.Object[] _p = p_event.param as System.Object[];
		UnityEngine.Vector2 _pos = (UnityEngine.Vector2)_p[1];
		// The delta is measured from the previous drag, not from the press. A press at (10,10)
		// followed by drags to (15,10) and (18,12) sends (5,0) and then (3,2).
		UnityEngine.Vector2 _mouseDelta = _pos - m_prevMousePos;
		m_prevMousePos = _pos;
		Game.GetUIManager().QueueEvent(new UIEvent("drag", this.lastTriggeringController, this.lastTouchId, new System.Object[]{this.name,_mouseDelta}));
	}
}

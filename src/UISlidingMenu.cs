/// <summary>
/// Paged menu that keeps a page number in m_value. A swipe of more than 50 pixels plays a slide
/// animation during the drag and changes the page on release. The "items" child is hidden while any
/// animation plays.
/// </summary>
public class UISlidingMenu : UIControl {
	private UnityEngine.Vector2 m_startPos;
	private System.Boolean m_hasAnimated;
	private UnityEngine.GameObject m_itemGroup;
	
	protected override void Start(){
		base.Start();
		m_startPos = new UnityEngine.Vector2();
		m_value = 0;
		this.animateFirstBeforeExecuting = true;
		this.animation["menu_slide_right"].wrapMode = UnityEngine.WrapMode.Once;
		this.animation["menu_slide_left"].wrapMode = UnityEngine.WrapMode.Once;
		// Needs a direct child named "items", because Update dereferences m_itemGroup on every
		// frame.
		foreach (UnityEngine.Transform _t in this.transform){
			if (_t.name == "items"){
				m_itemGroup = _t.gameObject;
				break;
			}
		}
	}
	protected override void OnPress(UIControl.ControlEvent p_event){
		base.OnPress(p_event);
		m_startPos = (UnityEngine.Vector2)((System.Object[])p_event.param)[1];
		m_hasAnimated = false;
	}
	protected override void OnDrag(UIControl.ControlEvent p_event){
		base.OnDrag(p_event);
		// Only the first drag past the threshold after a press plays an animation, and a right
		// slide plays only when the page is above 0.
		if (m_hasAnimated){return;}
		UnityEngine.Vector2 _mousePos = (UnityEngine.Vector2)((System.Object[])p_event.param)[1];
		if (_mousePos.x - m_startPos.x > 50){
			m_hasAnimated = true;
			if ((System.Int32)m_value > 0){this.animation.Play("menu_slide_right");}
		}
		if (_mousePos.x - m_startPos.x < -50){
			m_hasAnimated = true;
			this.animation.Play("menu_slide_left");	
		}
	}
	protected override void OnRelease(UIControl.ControlEvent p_event){
		base.OnRelease(p_event);
		UnityEngine.Vector2 _mousePos = (UnityEngine.Vector2)((System.Object[])p_event.param)[1];
		if (_mousePos.x - m_startPos.x > 50){
			// The page never drops below 0, but "swiperight" is still queued at page 0. A left
			// swipe raises the page with no upper bound.
			if ((System.Int32)m_value > 0){m_value = (System.Int32)m_value - 1;}
			Game.GetUIManager().QueueEvent(new UIEvent("swiperight", this.lastTriggeringController, this.lastTouchId, new System.Object[]{this.name,m_value}));
		}
		if (_mousePos.x - m_startPos.x < -50){
			m_value =(System.Int32)m_value + 1;
			Game.GetUIManager().QueueEvent(new UIEvent("swipeleft", this.lastTriggeringController, this.lastTouchId, new System.Object[]{this.name,m_value}));
		}
	}
	protected override void Update(){
		base.Update();
		if (this.animation.isPlaying){
			if (m_itemGroup.active){m_itemGroup.SetActiveRecursively(false);}
		}else{
			if (!m_itemGroup.active){
				m_itemGroup.SetActiveRecursively(true);
				// Places the items at the negative of the menu's x, so a menu at x -3 puts them at
				// 3.
				m_itemGroup.transform.localPosition = new UnityEngine.Vector3(-transform.localPosition.x,0,0);
			}

		}
	}
}

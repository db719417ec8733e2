/// <summary>
/// Carousel control with up to four dimmed side panels and a front panel, textured from the items
/// list. A release more than 50 pixels right or left of the press plays "menu_rotate" forward or
/// backward, steps the current index with wrap-around, and hides the front panel. Update restores
/// the front panel with new textures near the end of the animation. Each gesture queues a UI event
/// carrying the menu's name and current index.
/// </summary>
public class UIRotatingMenu : UIControl {
	public class UIRotatingMenuItem{
		public UnityEngine.Texture m_normal;
		public UnityEngine.Texture m_hit;
		public UnityEngine.Texture m_dim;
		public UIRotatingMenuItem(UnityEngine.Texture p_normal, UnityEngine.Texture p_hit, UnityEngine.Texture p_dim){
			m_normal = p_normal;
			m_hit = p_hit;
			m_dim = p_dim;
		}
	}
	private const float ANIMATION_SPEED = 1f;
	private const int DIR_LEFT = 1;
	private const int DIR_RIGHT = 2;
	
	private UnityEngine.Vector2 m_prevMousePos;
	private UnityEngine.MeshFilter m_frontPanel;
	private System.Collections.Generic.List<UnityEngine.MeshFilter> m_panels;
	private System.Int32 m_curIdx;
	private System.Int32 m_texIdx;
	private System.Collections.Generic.List<UIRotatingMenu.UIRotatingMenuItem> m_items;
	private System.Int32 m_curDir;
	private System.Int32 m_lastDir;
	
	protected override void Start(){
		base.Start();
		m_panels = new System.Collections.Generic.List<UnityEngine.MeshFilter>();
		// The child mesh named "front" becomes the front panel, and the other meshes fill m_panels
		// in search order. Update indexes m_panels 0 to 3, so at least four other meshes are
		// needed.
		UnityEngine.MeshFilter[] _panels = GetComponentsInChildren<UnityEngine.MeshFilter>();
		foreach (UnityEngine.MeshFilter _p in _panels){
			if (_p.name == "front"){
				m_frontPanel = _p;
			}else{
				m_panels.Add(_p);
			}
		}
		m_items = new System.Collections.Generic.List<UIRotatingMenu.UIRotatingMenuItem>();
	}
	protected override void Update(){
		if (m_items == null){return;}
		// Shows one side panel per item, up to four; for example, two items show only panels 0 and
		// 1.
		m_panels[3].renderer.enabled = m_items.Count > 3;
		m_panels[2].renderer.enabled = m_items.Count > 2;
		m_panels[1].renderer.enabled = m_items.Count > 1;
		m_panels[0].renderer.enabled = m_items.Count > 0;
		
		if (m_items.Count < 1){return;}
		if (gameObject.animation){
			// Forward play starts at time 0 and backward play starts at the clip's end, so both
			// tests fire in the last quarter of the swing.
			if ((m_curDir == DIR_LEFT && gameObject.animation["menu_rotate"].normalizedTime > .75f)
				|| (m_curDir == DIR_RIGHT && gameObject.animation["menu_rotate"].normalizedTime < .25f)){
				// When the direction repeats, the side panels take dim textures in turn from
				// m_texIdx modulo min(count,4). With three items and m_texIdx 1, panels 0, 2, 3
				// and 1 get items 1, 2, 0 and 1.
				System.Int32 _t = m_items.Count > 4 ? 4 : m_items.Count;
				if (m_lastDir == m_curDir){
					m_panels[0].renderer.material.mainTexture = m_items[m_texIdx % _t].m_dim;
					m_panels[2].renderer.material.mainTexture = m_items[(m_texIdx+1) % _t].m_dim;
					m_panels[3].renderer.material.mainTexture = m_items[(m_texIdx+2) % _t].m_dim;
					m_panels[1].renderer.material.mainTexture = m_items[(m_texIdx+3) % _t].m_dim;
					m_frontPanel.renderer.material.mainTexture = m_items[(m_curDir == DIR_LEFT?m_texIdx:(m_texIdx+1)) % _t].m_normal;
				}else{
					System.Int32 _idxL = m_texIdx;
					// After a reversal only the front panel changes. The right-hand index wraps to
					// 0 past _t, so three items with m_texIdx 3 give 0.
					System.Int32 _idxR = (m_texIdx+1) > _t ? 0 : (m_texIdx+1);
					m_frontPanel.renderer.material.mainTexture = m_items[(m_curDir == DIR_LEFT?_idxL:_idxR) % _t].m_normal;
				}
				m_frontPanel.renderer.enabled = true;
			}
		}
		base.Update();
	}	
	
	protected override void OnPress(UIControl.ControlEvent p_event){
		System.Object[] _p = p_event.param as System.Object[];
		m_prevMousePos = (UnityEngine.Vector2)_p[1];
		Game.GetUIManager().QueueEvent(new UIEvent("onmousedown", this.lastTriggeringController, this.lastTouchId, new System.Object[]{this.name,m_curIdx}));
	}
	
	protected override void OnDrag(UIControl.ControlEvent p_event){
		base.OnDrag(p_event);
		Game.GetUIManager().QueueEvent(new UIEvent("ondrag", this.lastTriggeringController, this.lastTouchId, new System.Object[]{this.name,m_curIdx}));
	}	

	protected override void OnRelease(UIControl.ControlEvent p_event){
		System.Object[] _p = p_event.param as System.Object[];
		UnityEngine.Vector2 _mp = (UnityEngine.Vector2)_p[1];
		UnityEngine.Vector2 _d = _mp-m_prevMousePos;
		// A horizontal move of 50 pixels or less either way counts as a click.
		if (_d.x > 50){
			this.gameObject.animation.Play("menu_rotate");
			this.gameObject.animation["menu_rotate"].time = 0;
			this.gameObject.animation["menu_rotate"].speed = ANIMATION_SPEED;
			m_lastDir = m_curDir;
			m_curDir = DIR_LEFT;
			if (m_lastDir == m_curDir){
				// The texture offset moves only when the swipe repeats the last direction, but the
				// current index always steps; for example, with three items, index 0 goes to 2.
				if ((--m_texIdx) < 0){m_texIdx = m_items.Count-1;}
			}
			if ((--m_curIdx) < 0){m_curIdx = m_items.Count-1;}
			m_frontPanel.renderer.enabled = false;
			Game.GetUIManager().QueueEvent(new UIEvent("swipe_left", this.lastTriggeringController, this.lastTouchId, new System.Object[]{this.name,m_curIdx}));
		}else if (_d.x < -50){
			this.gameObject.animation.Play("menu_rotate");
			this.gameObject.animation["menu_rotate"].time = this.gameObject.animation["menu_rotate"].length;
			this.gameObject.animation["menu_rotate"].speed = -ANIMATION_SPEED;
			m_lastDir = m_curDir;
			m_curDir = DIR_RIGHT;
			if (m_lastDir == m_curDir){
				if ((++m_texIdx) > m_items.Count){m_texIdx = 1;}
			}
			if ((++m_curIdx) > (m_items.Count-1)){m_curIdx = 0;}
			m_frontPanel.renderer.enabled = false;
			Game.GetUIManager().QueueEvent(new UIEvent("swipe_right", this.lastTriggeringController, this.lastTouchId, new System.Object[]{this.name,m_curIdx}));
		}else{
			Game.GetUIManager().QueueEvent(new UIEvent("click", this.lastTriggeringController, this.lastTouchId, new System.Object[]{this.name,m_curIdx}));
		}
		m_prevMousePos = (UnityEngine.Vector2)_p[1];
	}
	public System.Collections.Generic.List<UIRotatingMenu.UIRotatingMenuItem> items{
		get{return m_items;}
	}
	/// <summary>
	/// Resets to index 0 with both directions set to right, which is the state Update's texture
	/// rotation starts from.
	/// </summary>
	public override void Refresh(){
		m_texIdx = 1;
		m_curIdx = 0;
		m_lastDir = DIR_RIGHT;
		m_curDir = DIR_RIGHT;
	}
}

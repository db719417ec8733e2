/*
 * Three-texture button. Pressing shows hitState and sets the value to 1. Releasing shows
 * normalState, sets the value to 0 and queues a "click" UIEvent carrying the control name and
 * value on the UI manager. A disabled button ignores press and release and shows disableState
 * every frame.
 */
using UnityEngine;

public class UIButton : UIControl
{
    public Texture normalState;
    public Texture hitState;
    public Texture disableState;
	
	protected override void Start()
	{
		base.Start();

        this.Display = normalState;
	}
	
	protected override void OnPress( ControlEvent p_event )
	{
		if(enabled)
		{
			base.OnPress(p_event);
			// Release sets m_value back to 0 before queuing, so a click's parameter array carries
			// 0.
			m_value = 1;
			this.Display = hitState;
		}
	}
	
	protected override void OnRelease( ControlEvent p_event )
	{
		if(enabled)
		{
			base.OnRelease(p_event);
			m_value = 0;
	        this.Display = normalState;
	        UIManager.GetInstance().QueueEvent(new UIEvent("click", this.lastTriggeringController, lastTouchId, new object[] { this.name, m_value }));
		}
	}
    protected override void Update()
    {
        base.Update();

        if(enabled)
        {
	        // Restores the normal texture whenever the last event status is EVENT_NONE, even if no
	        // release was handled.
	        if (this.lastStatus == UIManager.EVENT_NONE && this.Display != this.normalState)
	        {
	            this.Display = this.normalState;
	        }
        }
        else
        {
            this.Display = this.disableState;
        }
    }

    public Texture Display
    {
        get { return this.renderer.material.mainTexture; }
        set { this.renderer.material.mainTexture = value; }
    }

    public int Value
    {
        // Returns 0 when m_value holds anything but an int, including null before the first press.
        get { return this.m_value is int ? (int)this.m_value : 0; }
        set { this.m_value = value; }
    }
    public override bool enabled
    {
        get
        {
            return base.enabled;
        }
        set
        {
            if (value)
            {
                this.Display = normalState;
            }
            else
            {
                this.Display = disableState;
            }
            base.enabled = value;
        }
    }
    public override float alpha
    {
        // Reads and writes the material colour's alpha and bypasses the base m_alpha field.
        get { return this.renderer.material.color.a; }
        set
        {
            Color col = this.renderer.material.color;
            col.a = value;
            this.renderer.material.color = col;
        }
    }
}

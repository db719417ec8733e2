using UnityEngine;

/// <summary>
/// This class implements a texture atlas class. Texture atlas is a way of doing animations using a single texture containing the animation frames.
/// This class requires the mesh contourling the animation to use the following floating point precision vertex values:
///   a (-0.5f, -0.5f, 0)
///   b (-0.5f, 0.5f, 0)
///   c (0.5f, 0.5f, 0) 
///   d (0.5f, -0.5f, 0),
/// triangles = 1,2,0, 2,3,0
/// </summary>
[ExecuteInEditMode()]
public class SpriteSheet : MonoBehaviour
{
	public int m_spritesPerRow;
	public int m_spritesPerCol;
	public float m_framesPerSecond;
	
	public WrapMode m_wrapMode;
	
	private Mesh m_quad;
	private MeshFilter m_filter;
	private MeshRenderer m_renderer;
	
	private Vector2 m_spriteBL;
	private Vector2 m_spriteBR;
	private Vector2 m_spriteTL;
	private Vector2 m_spriteTR;
	private Vector2 m_currentSpriteCount;
	
	private Material m_spriteMaterial;
	private float m_secondsPerFrame;
	private float m_elapsedTime;
	private int m_animationStartFrame;
	private int m_animationEndFrame;
	
	private Vector2 m_currentFrame;
	private Vector2 m_lastFrame;
	
	private bool m_isPlaying;
	
	private void doEndAnimation()
	{
		switch(m_wrapMode)
		{
			case WrapMode.Loop:
			// Loop goes back to the start frame: column = start % m_spritesPerRow, row = start /
			// m_spritesPerRow.
			m_currentFrame.x = m_animationStartFrame % m_spritesPerRow;
			m_currentFrame.y = m_animationStartFrame / m_spritesPerRow;
			break;
			
		case WrapMode.Once:
			m_isPlaying = false;
			break;
			
		case WrapMode.Default:
			m_isPlaying = false;
			break;
			
		case WrapMode.ClampForever:
			break;
		}
	}
	
	/// <summary>
	/// UVs for cell (p_x, p_y), with rows counted downward from the top of the texture. For
	/// example, on a 4x4 sheet, cell (1,0) covers u from 0.25 to 0.5 and v from 0.75 to 1.
	/// </summary>
	private void showSprite(int p_x, int p_y)
	{
		if(m_spriteMaterial == null)
			return;
		
		if(m_spriteMaterial.mainTexture == null)
			return;
		
		int x = p_x + 1;
		int y = p_y + 1;
		
		// The width and height are divided as floats, so a texture that does not split evenly
		// still gives frames that meet.
		float spriteWidth = (float)m_spriteMaterial.mainTexture.width / m_spritesPerRow;
		float spriteHeight = (float)m_spriteMaterial.mainTexture.height / m_spritesPerCol;
		
		m_spriteTR.x = spriteWidth * x / m_spriteMaterial.mainTexture.width;
		m_spriteTR.y = 1 - spriteHeight * p_y / m_spriteMaterial.mainTexture.height;
		
		m_spriteTL.x = spriteWidth * p_x / m_spriteMaterial.mainTexture.width;
		m_spriteTL.y = 1 - spriteHeight * p_y / m_spriteMaterial.mainTexture.height;
		
		m_spriteBR.x = spriteWidth * x / m_spriteMaterial.mainTexture.width;
		m_spriteBR.y = 1 - spriteHeight * y / m_spriteMaterial.mainTexture.height;
		
		m_spriteBL.x = spriteWidth * p_x / m_spriteMaterial.mainTexture.width;
		m_spriteBL.y = 1 - spriteHeight * y / m_spriteMaterial.mainTexture.height;
		
		m_quad.uv = new Vector2[]{ m_spriteBL, m_spriteTL, m_spriteTR, m_spriteBR };
	}
	
	void Awake()
	{
		if(!gameObject.GetComponent<MeshFilter>())
		{
			gameObject.AddComponent<MeshFilter>();
		}
		
		if(!gameObject.GetComponent<MeshRenderer>())
		{
			gameObject.AddComponent<MeshRenderer>();
		}
		
		m_spriteBL = new Vector2(0, 0);
		m_spriteBR = new Vector2(1, 0);
		m_spriteTL = new Vector2(0, 1);
		m_spriteTR = new Vector2(1, 1);
		
		m_quad = new Mesh();
		m_quad.vertices = new Vector3[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(0.5f, -0.5f, 0) };
		m_quad.triangles = new int[]{1, 2, 0, 2, 3, 0};
		m_quad.uv = new Vector2[] { m_spriteBL, m_spriteTL, m_spriteTR, m_spriteBR };
		
		m_filter = gameObject.GetComponent<MeshFilter>();
		m_filter.sharedMesh = m_quad;
		
		if(gameObject.GetComponent<MeshCollider>())
		{
			
			MeshCollider m = gameObject.GetComponent<MeshCollider>();
			m.sharedMesh = m_quad;
		}
		
		m_renderer = gameObject.GetComponent<MeshRenderer>();
		
		m_currentFrame = new Vector2(0, 0);
		// -1 forces the first Update to upload the UVs.
		m_lastFrame = new Vector2(-1, -1);
		
		m_currentSpriteCount = new Vector2(-1, -1);
		m_isPlaying = false;
	}
	
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(m_wrapMode == WrapMode.PingPong)
			m_wrapMode = WrapMode.Default;
		
		if(m_renderer.sharedMaterial == null)
			return;
		
		// Inspector values are clamped each frame: fps stays at 1 or more and grid sizes at 1 or
		// more, so none of the divisions are by zero.
		if(m_framesPerSecond < 1)
			m_framesPerSecond = 1;
		
		m_secondsPerFrame = 1 / m_framesPerSecond;
		
		if(m_spritesPerRow < 1)
			m_spritesPerRow = 1;
		
		if(m_spritesPerCol < 1)
			m_spritesPerCol = 1;
		
		if(m_spriteMaterial != m_renderer.sharedMaterial)
		{
			m_spriteMaterial = m_renderer.sharedMaterial;
			showSprite(0, 0);
		}
		
		if(m_currentSpriteCount.x != m_spritesPerRow || m_currentSpriteCount.y != m_spritesPerCol)
		{
			m_currentSpriteCount.x = m_spritesPerRow;
			m_currentSpriteCount.y = m_spritesPerCol;
			
			showSprite(0, 0);
		}
		
		if(m_isPlaying)
		{
			m_elapsedTime += Time.deltaTime;
			
			// Each step moves forward by one frame; the leftover time is thrown away rather than
			// carried over.
			if(m_elapsedTime > m_secondsPerFrame)
			{
				m_elapsedTime = 0;
				
				++m_currentFrame.x;
				
				// The column wraps to the next row once it reaches m_spritesPerRow.
				if(m_currentFrame.x >= m_spritesPerRow)
				{
					m_currentFrame.x = 0;
					++m_currentFrame.y;
				}
				
				// The end check uses the index of the frame before, y * m_spritesPerRow + x - 1,
				// and then steps back to the end frame.
				if((m_currentFrame.y * m_spritesPerRow + m_currentFrame.x - 1) >= m_animationEndFrame)
				{
					m_currentFrame.x = m_animationEndFrame % m_spritesPerRow;
					m_currentFrame.y = m_animationEndFrame / m_spritesPerRow;
					
					doEndAnimation();
				}
			}
		}
		
		if(m_currentFrame.x != m_lastFrame.x || m_currentFrame.y != m_lastFrame.y)
		{
			showSprite((int)m_currentFrame.x, (int)m_currentFrame.y);
			m_lastFrame = m_currentFrame;
		}
	}
	
	public void Play()
	{
		Play (0, m_spritesPerRow * m_spritesPerCol - 1);
	}
	
	public void Play(int p_start)
	{
		Play (p_start, m_spritesPerRow * m_spritesPerCol - 1);
	}
	
	/// <summary>
	/// Start and end are clamped to between 0 and cells - 1, with end never before start. Setting
	/// m_elapsedTime to one frame makes the first step happen on the next Update.
	/// </summary>
	public void Play(int p_start, int p_end)
	{
		int totalSpriteCount = m_spritesPerRow * m_spritesPerCol - 1;
		m_elapsedTime = m_secondsPerFrame;
		
		m_animationStartFrame = p_start;
		m_animationEndFrame = p_end;
		
		if(m_animationStartFrame < 0)
			m_animationStartFrame = 0;
		
		if(m_animationStartFrame > totalSpriteCount)
			m_animationStartFrame = totalSpriteCount;
		
		if(m_animationEndFrame < m_animationStartFrame)
			m_animationEndFrame = m_animationStartFrame;
		
		if(m_animationEndFrame > totalSpriteCount)
			m_animationEndFrame = totalSpriteCount;
		
		if(m_animationStartFrame == 0)
		{
			m_currentFrame.x = 0;
			m_currentFrame.y = 0;
		}
		else
		{
			m_currentFrame.x = m_animationStartFrame % m_spritesPerRow;
			m_currentFrame.y = m_animationStartFrame / m_spritesPerRow;
		}
		
		m_isPlaying = true;
	}
	
	public void Stop()
	{
		m_isPlaying = false;
	}
}

using UnityEngine;


/// <summary>
/// Plays a fixed 64-frame texture sequence on this object's renderer, optionally looping.
/// </summary>
public class DORRITORSplashAnimator : MonoBehaviour
{		
	
	private const string TEXTURE_PATH = "Textures/DORRITOR Sequence/dorritor";
	private int FRAMES_PER_SECOND = 24;
	private const int ANIMATION_FRAMES = 64; // The number of frames the animation contains
	public bool loop = false;
	
	private Texture[] m_animationFrames = new Texture[ANIMATION_FRAMES];
	private int m_currentFrame;
	
	// this is used for timing the animation
	private float m_timeStamp;
	
	void Start()
	{
		for(int i = 0; i < ANIMATION_FRAMES; i++)
		{
			// Frame files are numbered from 10001, so frame 0 loads "dorritor10001" and frame 63
			// loads "dorritor10064".
			m_animationFrames[i] = Resources.Load(TEXTURE_PATH + (10001 + i)) as Texture;
		}
		renderer.material.mainTexture = m_animationFrames[m_currentFrame];
		m_timeStamp = Time.time;

	}
	void Update ()
	{
		// At 24 fps one frame lasts about 0.0417 seconds; at most one frame advances per Update,
		// so a slow frame rate slows the animation rather than skipping frames.
		if(Time.time - m_timeStamp > 1.0f / FRAMES_PER_SECOND)
		{
			m_timeStamp = Time.time;
			m_currentFrame++;
			if(m_currentFrame >= ANIMATION_FRAMES)
			{
				if(loop)
				{
					m_currentFrame = 0;
				}
				else
				{
					// Without looping the last frame stays on screen.
					m_currentFrame = ANIMATION_FRAMES - 1;
				}
			}
			renderer.material.mainTexture = m_animationFrames[m_currentFrame];
		}
		
	}
}

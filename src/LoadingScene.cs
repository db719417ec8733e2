using UnityEngine;

/// <summary>
/// The scene manager of the loading level. It puts the loading script into the scene and, when the
/// next level has loaded, destroys its own object so that Game builds that level's manager.
/// </summary>
public class LoadingScene : SceneManager
{
	public override void Awake()
	{
		base.Awake();
		
		GameObject loading = new GameObject("Loading");
		loading.AddComponent<LoadingScript>();
	}
	
	public override void OnLevelWasLoaded(int level)
	{
		Destroy(gameObject);
	}
}

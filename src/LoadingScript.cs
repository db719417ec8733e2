using UnityEngine;
using System.Collections;

public class LoadingScript : MonoBehaviour {
    const int BASE_WIDTH = 480;
    const int BASE_HEIGHT = 320;
    const int BASE_RATIO = 2;

    private  AsyncOperation asyncOperation;

    float m_normRatioX;
    float m_normRatioY;

	private Texture2D m_bgTexture2d;
	private Texture2D m_animationSmokeTexture2d;
	private Texture2D m_animationGlowTexture2d;

	private Rect m_animationRect = new Rect ();
	private Rect m_bgRect = new Rect ();
	
	private int m_ctr=0;

	bool m_hiRes { get; set; }

    void Awake()
    {
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        // The main scene starts loading after a fixed three seconds, however far the push request
        // and ads started in Start have got.
        yield return new WaitForSeconds(3);
        Application.LoadLevelAsync("MainScene");
    }

    void Start () {
        Notification.GetInstance().requestPush ( "YOUR_PUSH_APP_ID" );
        AdManager l_ads = NetworkManager.GetInstance().GetAdManager();
        l_ads.DisplayAds();
        l_ads.ChangeAdsPos ( AdManager.TOP );
	}

    void OnGUI()
    {
    }

    void LateUpdate()
    {
    }
}

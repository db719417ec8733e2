using UnityEngine;

public sealed class Facebook
{
    //Singleton implementation.
    static Facebook m_instance;

    //Constructor
    private Facebook() { }

    public static Facebook GetInstance()
    {
        if(m_instance == null)
        {
            m_instance = new Facebook();
        }

        return m_instance;
    }

    //Facebook API call for publishing to user's wall.
    public void PublishToWall(string p_linkToAppPage, string p_title, string p_subtitle, string p_description, string p_linkToImage)
    {
#if UNITY_ANDROID && !UNITY_EDITOR
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("PublishToFacebook", p_linkToAppPage, p_title, p_subtitle, p_description, p_linkToImage);
#endif
    }
}

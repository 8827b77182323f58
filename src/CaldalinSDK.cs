/*
 * Keeps one instance alive across scene loads and forwards ad and exit requests to the current
 * Android activity by calling Java methods of the same name.
 */
using UnityEngine;

public class CaldalinSDK : MonoBehaviour
{

    public static CaldalinSDK Instance = null;

    void Awake()
    {
        // The first instance survives scene loads; any later copy destroys its own object.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }


    // Use this for initialization
    void Start()
    {


    }

    public void UnityAd(string placement)
    {
        SendMsgToAndroid("UnityAd", placement);
        
    }


    public void UnityExit()
    {
        SendMsgToAndroid("UnityExit");
    }

    void SendMsgToAndroid(string methodName, string msg = null)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // A null message calls the Java method with no arguments, so UnityAd(null) becomes
                // a no-argument UnityAd call.
                if (msg == null)
                {
                    jo.Call(methodName);
                }
                else
                {
                    jo.Call(methodName, msg);
                }
            }
        }
    }
}

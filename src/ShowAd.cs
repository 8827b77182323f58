using UnityEngine;


/// <summary>
/// Requests an ad from the host as soon as the object starts.
/// </summary>
public class ShowAd : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        CaldalinSDK.Instance.UnityAd(null);
    }

}

/*
 * Button handler asking the Android activity, through the SDK singleton, to exit.
 */
using UnityEngine;


public class ExitGame : MonoBehaviour
{

    public void OnClickExit()
    {   
        CaldalinSDK.Instance.UnityExit();
    }

}

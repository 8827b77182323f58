/*
 * Adjusts the camera once at start so a layout made for virtualAspectRatio fits the screen,
 * scaling the size of orthographic cameras and the field of view of perspective ones.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class FitViewport : MonoBehaviour
{
    [SerializeField]
    private float virtualAspectRatio;
    [SerializeField]
    private ScaleMode scaleMode;

    // Use this for initialization
    void Start()
    {
        // Example: a 16:9 target (1.78) on a 4:3 screen (1.33) gives a factor of about 1.33 for
        // the size or view angle.
        float _screenAspectRatio = (float)Screen.width / (float)Screen.height;

        if (GetComponent<Camera>().orthographic == true)
        {
            switch (scaleMode)
            {
                // Stretch forces the camera's aspect to the target, distorting the image.
                case ScaleMode.StretchToFill:
                    GetComponent<Camera>().aspect = virtualAspectRatio;
                    break;
                case ScaleMode.ScaleAndCrop:
                    GetComponent<Camera>().orthographicSize *= (virtualAspectRatio) / _screenAspectRatio;
                    break;
                case ScaleMode.ScaleToFit:
                    // Fit only enlarges the view when the screen is narrower than the target;
                    // wider screens keep the original value.
                    if (virtualAspectRatio > _screenAspectRatio)
                    {
                        GetComponent<Camera>().orthographicSize *= (virtualAspectRatio) / _screenAspectRatio;
                    }
                    break;
            }
        }
        else
        {
            switch (scaleMode)
            {
                case ScaleMode.StretchToFill:
                    GetComponent<Camera>().aspect = virtualAspectRatio;
                    break;
                case ScaleMode.ScaleAndCrop:
                    GetComponent<Camera>().fieldOfView *= (virtualAspectRatio) / _screenAspectRatio;
                    break;
                case ScaleMode.ScaleToFit:
                    if (virtualAspectRatio > _screenAspectRatio)
                    {
                        GetComponent<Camera>().fieldOfView *= (virtualAspectRatio) / _screenAspectRatio;
                    }
                    break;
            }
        
        }
    }
}

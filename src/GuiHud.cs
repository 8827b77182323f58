/*
 * Runs the in-game controls for the Skater taken from Game. Start marks the configuration as in
 * game and hides the direction buttons in gesture mode. Each frame, Update clears the axis, lets
 * leerTouch fill it from swipes or held buttons and handle the pause and camera buttons, lets
 * leerAcelerometro replace x from tilt in gesture mode, and then hands the axis to the Skater.
 * Pausing, by button or by Escape, destroys the HUD and moves Game into pause.
 */
using UnityEngine;

/// <summary>
/// In-game controls. Each frame they build an sAxis from vertical swipes and the phone's tilt, or from
/// the on-screen direction buttons, and pass it to the Skater.
/// </summary>
public class GuiHud : MonoBehaviour
{
    #region members

    [SerializeField] private GameObject btn_up;
    [SerializeField] private GameObject btn_down;
    [SerializeField] private GameObject btn_left;
    [SerializeField] private GameObject btn_right;
    [SerializeField] private GameObject btn_pause;
    [SerializeField] private GameObject btn_camara;

    private eInputMode _inputMode;
    [SerializeField]
    private GameObject _directionButtons;

    [SerializeField]
    private CountDown _countdown;
    private Skater _skater;
    private sAxis _axis;
    /// <summary>
    /// The screen y that the current swipe is measured from. It is set when a touch begins and
    /// moved forward each time a swipe step fires; all touches share it, so a new touch resets it.
    /// </summary>
    private float _firstY;

    #endregion

    #region Main Events

    private void Start()
    {
        Configuration.Instance.setInGame();
        _skater = Game.Instance.getSkater().GetComponent<Skater>();

        _inputMode = Configuration.Instance.getInputMode();
        if (_inputMode == eInputMode.gestures)
        {
            _directionButtons.SetActive(false);
        }
    }
   

    private void Update()
    {
        _axis.x = 0;
        _axis.y = 0;
        // The order matters: touches are read first, then tilt, which overwrites x in gesture
        // mode, and only then does the result go to the Skater.
        leerTouch();
        leerAcelerometro();
        _skater.setAxis(_axis);
    }

    #endregion

    #region Read Input        

    private void leerTouch()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            back();
        }

        foreach (Touch touch in Input.touches)
        {
            Vector3 position = Vector3.zero;
            position.x = touch.position.x;
            position.y = touch.position.y;

            if (touch.phase == TouchPhase.Began)
            {
                OnPointerBegan(position);
            }
            if (touch.phase == TouchPhase.Ended)
            {
                OnPointerEnded(position);
            }

            // Runs for every touch in every phase, so a held button keeps setting the axis on each
            // frame.
            OnPointerDown(position);
        }
    }

    private void OnPointerBegan(Vector3 position)
    {
        if (_inputMode == eInputMode.gestures)
        {
            _firstY = position.y;
        }
    }

    private void OnPointerEnded(Vector3 position)
    {
        foreach (Camera camera in Camera.allCameras)
        {
            if (camera.name == "Gui Camera")
            {
                Ray ray = camera.ScreenPointToRay(position);
                RaycastHit hit = new RaycastHit();
                bool isCollider = Physics.Raycast(ray, out hit, 20.0f);
                if (isCollider)
                {
                    GameObject cubeGameObject = hit.transform.gameObject;
                    if (cubeGameObject == btn_pause)
                    {
                        // The advert is requested with no placement name before pausing; Escape
                        // pauses without the request.
                        CaldalinSDK.Instance.UnityAd(null);
                        setPause();
                    }
                    if (cubeGameObject == btn_camara)
                    {
                        GameObject.Find("Main Camera").GetComponent<CameraController>().changeCamera();
                    }
                }
            }
        }
    }

    private void OnPointerDown(Vector3 position)
    {
        if (_inputMode == eInputMode.gestures)
        {
            // A swipe step fires when the finger has moved more than Common.cMinDesplazamiento
            // away from _firstY. Moving _firstY to the current y means a long drag gives one step
            // per threshold distance rather than one on every frame. For example, with a threshold
            // of 50, a finger going from y 100 to 160 gives y = 1 and moves the reference to 160.
            if ((position.y - _firstY) < -Common.cMinDesplazamiento)
            {
                _axis.y = -1;
                _firstY = position.y;
            }
            if ((position.y - _firstY) > Common.cMinDesplazamiento)
            {
                _axis.y = 1;
                _firstY = position.y;
            }
        }
        else
        {
            foreach (Camera camera in Camera.allCameras)
            {
                if (camera.name == "Gui Camera")
                {
                    Ray ray = camera.ScreenPointToRay(position);
                    RaycastHit hit = new RaycastHit();
                    bool isCollider = Physics.Raycast(ray, out hit, 20.0f);
                    if (isCollider)
                    {
                        GameObject cubeGameObject = hit.transform.gameObject;
                        if (cubeGameObject == btn_left)
                        {
                            _axis.x = -1;
                        }
                        if (cubeGameObject == btn_right)
                        {
                            _axis.x = 1;
                        }
                        if (cubeGameObject == btn_up)
                        {
                            _axis.y = 1;
                        }
                        if (cubeGameObject == btn_down)
                        {
                            _axis.y = -1;
                        }
                    }
                }
            }
        }
    }

    private void leerAcelerometro()
    {
        if (_inputMode == eInputMode.gestures)
        {
            Vector3 pos = Vector3.zero;

            // Tilt within ±0.1 is ignored; beyond that the value is doubled without clamping, so
            // 0.3 gives 0.6 and 0.8 gives 1.6.
            if (Mathf.Abs(Input.acceleration.x) > 0.1f)
            {
                pos.x = Input.acceleration.x * 2;
            }
            else
            {
                pos.x = 0;
            }
            
            _axis.x = pos.x;
        }
    }

    /// <summary>
    /// Maps the keyboard Horizontal and Vertical axes to ±1 on each axis, leaving an axis untouched
    /// when it reads 0.
    /// </summary>
    private void leerEjes()
    {
        if (Input.GetAxis("Horizontal") > 0)
        {
            _axis.x = 1;
        }
        else if (Input.GetAxis("Horizontal") < 0)
        {
            _axis.x = -1;
        }

        if (Input.GetAxis("Vertical") > 0)
        {
            _axis.y = 1;
        }
        else if (Input.GetAxis("Vertical") < 0)
        {
            _axis.y = -1;
        }
    }

    #endregion

    #region Main Options

    private void back()
    {
        setPause();
    }

    #endregion

    #region States

    private void setPause()
    {
        // Destroy takes effect at the end of the frame, so Update still passes this frame's axis
        // to the Skater.
        Destroy(this.gameObject);
        Game.Instance.setInPause();
    }

    //countdown evento
    public void setCountDown()
    {
        _countdown.gameObject.SetActive(true);
        _countdown.reset();
    }

    #endregion
}

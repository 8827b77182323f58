/*
 * Tutorial HUD that an outside script steps through using the public methods here. It runs the
 * same swipe, tilt and button input as the in-game HUD, but each input stays blocked until the
 * matching step enables it with setActiveTilt, setActiveDragUp, setActiveDragDown,
 * setActiveCameraButton or setActivePauseButton. Using an enabled input sets _continue, which the
 * script reads with getContinue and clears with setContinue. The other methods show hint text,
 * icons, animated indicators, the coin count, the multiplier and the respawn countdown, while
 * score and distance are redrawn each frame from the skater's z position.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GuiHudTutorial : MonoBehaviour
{
    #region members
    [SerializeField]
    private TextMesh _text;
    [SerializeField]
    private GameObject _bg;
    [SerializeField] private GameObject btn_up;
    [SerializeField] private GameObject btn_down;
    [SerializeField] private GameObject btn_left;
    [SerializeField] private GameObject btn_right;
    [SerializeField] private GameObject btn_pause;
    [SerializeField] private GameObject btn_camara;
    [SerializeField] private GameObject btn_skip;

    private eInputMode _inputMode;
    [SerializeField]
    private GameObject _directionButtons;
    [SerializeField]
    private GameObject _indicadorDrag;
    [SerializeField]
    private GameObject _indicadorIcons;
    [SerializeField]
    private GameObject _indicadorTilt;
    [SerializeField]
    private GameObject _iman;
    [SerializeField]
    private CountDownNumber _bgRespawn;

    [SerializeField]
    private GameObject _icons;
    [SerializeField]
    private TextMesh _textMultiplicador;
    [SerializeField]
    private TextMesh _textDistance;
    [SerializeField]
    private TextMesh _textCoins;
    [SerializeField]
    private TextMesh _textScore;

    /// <summary>
    /// Assigned only by setSkater, which must run before the first Update, because Update reads its
    /// position and calls setAxis on it.
    /// </summary>
    private SkaterTutorial _skater;
    private sAxis _axis;
    private float _firstY;
    /// <summary>
    /// Raised when the player performs the currently enabled action; it stays true until
    /// setContinue clears it.
    /// </summary>
    private bool _continue;
    private bool _activeTilt;
    private bool _activeDragUp;
    private bool _activeDragDown;
    private bool _activeCameraButton;
    /// <summary>
    /// One-shot flag: the next touch of any kind clears it and raises _continue.
    /// </summary>
    private bool _activePausa;
    private int _coins;

    #endregion

    #region Main Events

    private void Start()
    {
        _continue = false;
        _activeTilt = false;
        _activeDragUp = false;
        _activeDragDown = false;
        _activeCameraButton = false;
        _activePausa = false;
        _coins = 0;

        Configuration.Instance.setIntutorial();

        // Start always begins in gesture mode; only setButtons switches to the on-screen buttons.
        _inputMode = eInputMode.gestures;
        if (_inputMode == eInputMode.gestures)
        {
            _directionButtons.SetActive(false);
        }

        _textScore.text = "0";
        _textDistance.text = "0 m";
        _textMultiplicador.text = "1";
        _textCoins.text = "0";
}

    private void Update()
    {
        _axis.x = 0;
        _axis.y = 0;
        leerTouch();
        leerAcelerometro();

        // Score is z plus the collected coins, and distance is z, both shown with no decimals; for
        // example, z 123.4 with 5 coins shows 128 and 123 m.
        _textScore.text = (_skater.transform.position.z + _coins).ToString("n0");
        _textDistance.text = _skater.transform.position.z.ToString("n0") + " m";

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
                        // setPause has an empty body, so the pause button and Escape have no
                        // effect in the tutorial.
                        setPause();
                    }
                    if (cubeGameObject == btn_skip)
                    {
                        // Skip leaves the tutorial by loading the main menu scene directly.
                        SceneManager.LoadScene("SceneMainMenu");
                    }
                    if (cubeGameObject == btn_camara)
                    {
                        // The camera always switches; the tap counts as progress only after
                        // setActiveCameraButton has been called.
                        if (_activeCameraButton)
                        {
                            _continue = true;
                        }
                        GameObject.Find("Main Camera").GetComponent<CameraController>().changeCamera();
                    }
                }
            }
        }
    }

    private void OnPointerDown(Vector3 position)
    {
        // Checked before any gesture handling, so a swipe, a button press or a still touch all
        // complete the pause step.
        if (_activePausa)
        {
            _activePausa = false;
            _continue = true;
        }

        if (_inputMode == eInputMode.gestures)
        {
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

            // Swipes are still detected and _firstY still moves while a direction is blocked, but
            // the axis is zeroed so the skater does not react. An allowed swipe passes through and
            // raises _continue. For example, with drag up enabled and drag down not, an upward
            // swipe gives y = 1 and a downward one gives 0.
            if (_axis.y > 0)
            {
                if (_activeDragUp)
                {
                    _continue = true;
                }
                else
                {
                    _axis.y = 0;
                }
            }
            if (_axis.y < 0)
            {
                if (_activeDragDown)
                {
                    _continue = true;
                }
                else
                {
                    _axis.y = 0;
                }
            }
        }
        else
        {
            // Button mode has no gating and never raises _continue.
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

            // Past the ±0.1 dead zone, tilt is doubled and passed on only while _activeTilt is
            // set; otherwise pos.x stays 0 and the skater gets no sideways input. With tilt
            // enabled, a reading of 0.4 gives x = 0.8 and raises _continue.
            if (Mathf.Abs(Input.acceleration.x) > 0.1f)
            {
                if (_activeTilt)
                {
                    _continue = true;
                    pos.x = Input.acceleration.x * 2;
                }
            }
            else
            {
                pos.x = 0;
            }
            
            _axis.x = pos.x;
        }
    }

    /// <summary>
    /// Keyboard equivalent of the tilt step: only when _activeTilt is set does the Horizontal axis
    /// set x to ±1, and any nonzero x raises _continue.
    /// </summary>
    private void leerEjes()
    {
        if (_activeTilt)
        {
            if (Input.GetAxis("Horizontal") > 0)
            {
                _axis.x = 1;
            }
            else if (Input.GetAxis("Horizontal") < 0)
            {
                _axis.x = -1;
            }

            if (_axis.x != 0)
            {
                _continue = true;
            }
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
    }

    public void setActiveTilt(bool pValue)
    {
        _activeTilt = pValue;
    }

    public void setActiveDragUp(bool pValue)
    {
        _activeDragUp = pValue;
    }

    public void setActiveDragDown(bool pValue)
    {
        _activeDragDown = pValue;
    }

    public bool getContinue()
    {
        return _continue;
    }

    public void setContinue(bool pValue)
    {
        _continue = pValue;
    }

    public void showText(string pValue)
    {
        // The background panel follows the text: an empty string hides it, and any other value
        // shows it.
        _bg.SetActive(pValue != string.Empty);
        _text.text = pValue;
    }

    public void showIcons(bool pValue)
    {
        _icons.SetActive(pValue);
        _bg.SetActive(pValue);
    }

    public void setSkater(GameObject skater)
    {
        _skater = skater.GetComponent<SkaterTutorial>();
    }

    public void setButtons(bool pValue)
    {
        // Switching modes also shows or hides the direction buttons and changes which branch
        // OnPointerDown and leerAcelerometro take.
        if (pValue)
        {
            _inputMode = eInputMode.buttons;
        }
        else
        {
            _inputMode = eInputMode.gestures;
        }
        _directionButtons.SetActive(pValue);
    }

    public void setActiveCameraButton()
    {
        // Apart from Start, no method here clears this flag, so once it is set every later camera
        // tap raises _continue.
        _activeCameraButton = true;
    }

    public void setActivePauseButton()
    {
        _activePausa = true;
    }

    public void setIman(bool pValue)
    {
        _iman.SetActive(pValue);
    }

    public void setMultiplicador()
    {
        // The multiplier text shows 1 from Start or 2 from here.
        _textMultiplicador.text = "2";
    }

    public void addCoin()
    {
        // The coin count also feeds the score computed in Update.
        _coins++;
        _textCoins.text = _coins.ToString();
    }

    public void showIndicadorDragUp(bool pValue)
    {
        if (pValue)
        {
            _indicadorDrag.SetActive(true);
            _indicadorDrag.GetComponent<Animation>().Play("IndicadorDragUp");
            // The animation speed is the inverse of the time scale, so the hint plays at normal
            // real-time speed while the game is slowed; at a time scale of 0.5 the speed is 2.
            _indicadorDrag.GetComponent<Animation>()["IndicadorDragUp"].speed = 1 / Time.timeScale;
        }
        else
        {
            _indicadorDrag.SetActive(false);
        }
    }

    public void showIndicadorDragDown(bool pValue)
    {
        if (pValue)
        {
            _indicadorDrag.SetActive(true);
            _indicadorDrag.GetComponent<Animation>()["IndicadorDragDown"].speed = 1 / Time.timeScale;
            _indicadorDrag.GetComponent<Animation>().Play("IndicadorDragDown");
        }
        else
        {
            _indicadorDrag.SetActive(false);
        }
    }

    public void showIndicadorIman(bool pValue)
    {
        if (pValue)
        {
            // _indicadorIcons is one object reused for the magnet, multiplier, camera and pause
            // hints. Each method moves and rotates it onto its target, so only one of these hints
            // can show at a time, and hiding any of them hides the shared indicator.
            _indicadorIcons.transform.localPosition = new Vector3(-5f, 0.05f, 0f);
            _indicadorIcons.transform.eulerAngles = new Vector3(0f, 0f, 90f);
            _indicadorIcons.SetActive(true);
            _indicadorIcons.GetComponent<Animation>()["Indicador"].speed = 1 / Time.timeScale;
        }
        else
        {
            _indicadorIcons.SetActive(false);
        }
    }

    public void showIndicadorMultiplicador(bool pValue)
    {
        if (pValue)
        {
            // Placed at x 0, y 1.5 with no rotation, unlike the other three icon hints, which are
            // turned 90 degrees about z.
            _indicadorIcons.transform.localPosition = new Vector3(0f, 1.5f, 0f);
            _indicadorIcons.transform.eulerAngles = new Vector3(0f, 0f, 0f);
            _indicadorIcons.SetActive(true);
            _indicadorIcons.GetComponent<Animation>()["Indicador"].speed = 1 / Time.timeScale;
        }
        else
        {
            _indicadorIcons.SetActive(false);
        }
    }

    public void showIndicadorCamera(bool pValue)
    {
        if (pValue)
        {
            _indicadorIcons.transform.localPosition = new Vector3(-5f, 1.2f, 0f);
            _indicadorIcons.transform.eulerAngles = new Vector3(0f, 0f, 90f);
            _indicadorIcons.SetActive(true);
            _indicadorIcons.GetComponent<Animation>()["Indicador"].speed = 1 / Time.timeScale;
        }
        else
        {
            _indicadorIcons.SetActive(false);
        }
    }

    public void showIndicadorPause(bool pValue)
    {
        if (pValue)
        {
            _indicadorIcons.transform.localPosition = new Vector3(-5f, 2.2f, 0f);
            _indicadorIcons.transform.eulerAngles = new Vector3(0f, 0f, 90f);
            _indicadorIcons.SetActive(true);
            _indicadorIcons.GetComponent<Animation>()["Indicador"].speed = 1 / Time.timeScale;
        }
        else
        {
            _indicadorIcons.SetActive(false);
        }
    }

    public void showIndicadorTilt(bool pValue)
    {
        if (pValue)
        {
            _indicadorTilt.SetActive(true);
            _indicadorTilt.GetComponent<Animation>()["IndicadorTilt"].speed = 1 / Time.timeScale;
        }
        else
        {
            _indicadorTilt.SetActive(false);
        }
    }

    public void showIndicadorCoins(bool pValue)
    {
    }

    public void showBgRespawn()
    {
        // The respawn countdown object is activated before setActive is called on its component.
        _bgRespawn.gameObject.SetActive(true);
        _bgRespawn.setActive();
    }
    #endregion
}

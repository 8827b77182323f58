/*
 * Offers a continue paid for by watching a rewarded advert instead of coins. A tap on yes pauses
 * the CountDownContinue, requests the advert and locks both buttons. When the rewarded advert
 * closes, onAdRewardedClosed resumes the run and destroys the panel. Escape, a tap on no or a
 * finished countdown lead to game over.
 */
using UnityEngine;

public class GuiContinueR : MonoBehaviour, IBXListener
{
    #region Members

    [SerializeField] private GameObject btn_yes;
    [SerializeField] private GameObject btn_no;

    [SerializeField] private CountDownContinue _countdown;

    private bool _startCounter;

    #endregion

    #region Main Methods

    /// <summary>
    /// Only the rewarded-advert close is acted on; every other advert callback here, and the
    /// consent callback, has an empty body.
    /// </summary>
    public void onAdExitClosed()
    {
    }

    public void onAdLoadClosed()
    {
    }

    public void onAdLoseClosed()
    {
    }

    public void onAdRewardedClosed()
    {
        setIngame();
    }

    public void onAdWinClosed()
    {
    }

    /// <summary>
    /// Start ends with the counter running and both buttons shown with their colliders enabled; the
    /// earlier false assignments are overwritten within the same call.
    /// </summary>
    private void Start()
    {
        btn_no.SetActive(false);
        btn_yes.SetActive(false);
        _startCounter = false;

        _startCounter = true;

        btn_no.SetActive(true);
        btn_yes.SetActive(true);

        btn_yes.GetComponent<BoxCollider>().enabled = true;
        btn_no.GetComponent<BoxCollider>().enabled = true;
    }

    private void Update()
    {
        leerTouch();

        // The countdown finishing counts as declining the continue.
        if (_startCounter && _countdown.getFinish())
        {
            setGameOver();
        }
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

            if (touch.phase == TouchPhase.Ended)
            {
                OnPointer(position);
            }
        }
    }

    private void OnPointer(Vector3 position)
    {
        foreach (Camera camera in Camera.allCameras)
        {
            if (camera.name == "Gui Camera")
            {
                Ray ray = camera.ScreenPointToRay(position);
                RaycastHit hit = new RaycastHit();
                // The ray starts at the "Gui Camera" and reaches 20 units; a hit on no ends the
                // run, and a hit on yes starts the advert flow below.
                bool isCollider = Physics.Raycast(ray, out hit, 20.0f);
                if (isCollider)
                {
                    GameObject cubeGameObject = hit.transform.gameObject;
                    if (cubeGameObject == btn_no)
                    {
                        setGameOver();
                    }
                    if (cubeGameObject == btn_yes)
                    {
                        // A yes tap asks for the rewarded advert and holds the countdown; both
                        // colliders are disabled so neither button can be hit again while waiting
                        // for the advert to close.
                        _countdown.setPaused(true);
                        CaldalinSDK.Instance.UnityAd("rewarded");
                        btn_yes.GetComponent<BoxCollider>().enabled = false;
                        btn_no.GetComponent<BoxCollider>().enabled = false;
                    }
                }
            }
        }
    }

    #endregion

    #region Main Options

    private void back()
    {
        setGameOver();
    }

    #endregion

    #region States

    private void setIngame()
    {
        _countdown.setPaused(true);
        // With a zero delay, delayedSetIngame runs from Unity's invoke queue rather than inside
        // the advert callback; it then unpauses the countdown and tells Game to continue.
        Invoke("delayedSetIngame", 0);
    }

    private void delayedSetIngame()
    {
        _countdown.setPaused(false);
        Game.Instance.setContinue();

        Destroy(this.gameObject);
    }

    private void setGameOver()
    {
        // Destroy is deferred to the end of the frame, so Game.setGameOver still runs after it.
        Destroy(this.gameObject);
        Game.Instance.setGameOver();
    }

    #endregion

    #region destroy event

    private void OnDestroy()
    {
    }

    #endregion

    public void onConsentResult(bool hasChanged, bool currentValue, bool restartApp)
    {
    }
}

/*
 * Shows the continue offer after a crash: the coins a revive costs, the player's total coins, and
 * yes and no buttons, while a CountDownContinue runs. Update reads Escape and ended touches and
 * also watches the countdown. Escape, a tap on no, a finished countdown or a closed lose advert
 * all end in game over, which destroys the panel. A tap on yes charges the revive through Game,
 * pauses the countdown and locks both buttons, then resumes the run 1.5 seconds later.
 */
using UnityEngine;

public class GuiContinue : MonoBehaviour, IBXListener
{
    #region Members

    [SerializeField] private GameObject btn_yes;
    [SerializeField] private GameObject btn_no;
    [SerializeField] private TextMesh text_coins;
    [SerializeField] private TextMesh textCoinsTotal;
    [SerializeField] private CountDownContinue _countdown;

    /// <summary>
    /// Gates the countdown check in Update; forceGameOver clears it so the check cannot call
    /// setGameOver again while the destroy is still pending.
    /// </summary>
    private bool _startCounter;

    #endregion

    #region Main Methods

    private void Start()
    {
        Debug.Log("GuiContinue Instance Start()");

        _startCounter = true;
        text_coins.text = Game.Instance.getCoinsToContinue().ToString();
        textCoinsTotal.text = Game.Instance.getTotalCoins().ToString();

        btn_no.SetActive(true);
        btn_no.GetComponent<BoxCollider>().enabled = true;

        btn_yes.SetActive(true);
        btn_yes.GetComponent<BoxCollider>().enabled = true;
    }

    private void Update()
    {
        leerTouch();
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
            // Only the screen x and y are copied; z stays 0, and ScreenPointToRay needs only the
            // screen coordinates.
            Vector3 position = Vector3.zero;
            position.x = touch.position.x;
            position.y = touch.position.y;

            if (touch.phase == TouchPhase.Ended)
            {
                OnPointer(position);
            }
        }
    }

    /// <summary>
    /// Casts from the camera named "Gui Camera" out to 20 units; the collider that is hit decides
    /// the action, so a button with its BoxCollider disabled cannot be tapped.
    /// </summary>
    private void OnPointer(Vector3 position)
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
                    if (cubeGameObject == btn_no)
                    {
                        setGameOver();
                    }
                    if (cubeGameObject == btn_yes)
                    {
                        setIngame();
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
        Game.Instance.updateCoinsOnRevive();
        _countdown.setPaused(true);
        // The countdown stays paused and both colliders stay off during the 1.5-second wait, so
        // neither the timeout nor a second tap can end or repeat the revive.
        Invoke("delayedSetIngame", 1.5f);
        btn_no.GetComponent<BoxCollider>().enabled = false;
        btn_yes.GetComponent<BoxCollider>().enabled = false;
    }

    private void delayedSetIngame()
    {
        _countdown.setPaused(false);
        Game.Instance.setContinue();

        Destroy(this.gameObject);
    }

    private void setGameOver()
    {
        forceGameOver();
    }

    /// <summary>
    /// Destroy only takes effect at the end of the frame, so the lines after it still run; hiding
    /// the buttons and clearing _startCounter keep the panel inert until then.
    /// </summary>
    private void forceGameOver()
    {
        Destroy(this.gameObject);
        Game.Instance.setGameOver();
        _startCounter = false;
        btn_no.SetActive(false);
        btn_yes.SetActive(false);
    }

    #endregion

    #region destroy event

    private void OnDestroy()
    {
    }

    #endregion

    #region IBXListener

    public void onAdLoadClosed()
    {

    }

    public void onAdWinClosed()
    {

    }

    public void onAdLoseClosed()
    {
        forceGameOver();
    }

    public void onAdExitClosed()
    {

    }

    public void onAdRewardedClosed()
    {

    }

    #endregion

    public void onConsentResult(bool hasChanged, bool currentValue, bool restartApp)
    {
    }
}

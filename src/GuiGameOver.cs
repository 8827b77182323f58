/*
 * Game-over screen. On Start it marks the configuration as being in game over, sets the muted
 * icon, and fills in coins, distance, score and best score from Game and Configuration. Each frame
 * it reads Escape and ended touches; each touch is raycast from the GUI camera, and the button
 * that is hit chooses the action. Retry resets Game after a delay, menu and Escape load the main
 * menu scene, options swaps this panel for the options GUI, and the sound button toggles sound for
 * both sound managers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GuiGameOver : MonoBehaviour
{

    #region Members

    [SerializeField] private GameObject btn_retry;
    [SerializeField] private GameObject btn_menu;
    [SerializeField] private GameObject btn_leaderboard;
    [SerializeField] private GameObject btn_config;

    [SerializeField] private GameObject btn_sound;
    [SerializeField] private GameObject noSound;

    [SerializeField] private TextMesh text_coins;
    [SerializeField] private TextMesh text_distance;
    [SerializeField] private TextMesh text_score;
    [SerializeField] private TextMesh text_bestscore;

    #endregion

    #region Main Methods

    private void Start()
    {
        Configuration.Instance.setInGameOver();
        showSound();
        showScores();
    }

    private void Update()
    {
        leerTouch();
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
                bool isCollider = Physics.Raycast(ray, out hit, 20.0f);
                if (isCollider)
                {
                    GameObject cubeGameObject = hit.transform.gameObject;
                    if (cubeGameObject == btn_config)
                    {
                        showOptions();
                    }
                    if (cubeGameObject == btn_menu)
                    {
                        loadMainMenu();
                    }
                    if (cubeGameObject == btn_retry)
                    {
                        restartGame();
                    }
                    if (cubeGameObject == btn_sound)
                    {
                        changeSound();
                    }
                    if (cubeGameObject == btn_leaderboard)
                    {
                        showLeaderboard();
                    }
                }
            }
        }
    }

    #endregion

    #region Main Options

    private void back()
    {
        loadMainMenu();
    }

    private void loadMainMenu()
    {
        SceneManager.LoadScene("SceneMainMenu");
    }

    private void restartGame()
    {
        // delayedRestartGame destroys this panel and resets Game 1.5 seconds after the tap; the
        // panel stays on screen until then.
        Invoke("delayedRestartGame", 1.5f);
    }

    private void delayedRestartGame()
    {
        Destroy(this.gameObject);
        Game.Instance.reset();
    }

    private void changeSound()
    {
        // The value returned by Configuration.changeSound is pushed to the in-game sound manager
        // when a Game instance exists, and to the MusicManager object found by name; showSound
        // then redraws the muted icon from the stored setting.
        bool sound = Configuration.Instance.changeSound();
        if (Game.Instance != null)
        {
            Game.Instance.getSoundManager().setEnabled(sound);
        }
        GameObject.Find("MusicManager").GetComponent<MusicManager>().setEnabled(sound);
        showSound();
    }

    private void showSound()
    {
        bool sound = Configuration.Instance.getSound();
        // The noSound overlay is shown when sound is off and hidden when it is on.
        noSound.SetActive(!sound);
    }

    private void showScores()
    {
        text_coins.text = Game.Instance.getStoredCoins().ToString();
        text_distance.text = Game.Instance.getDistance().ToString();
        // "n0" formats with group separators and no decimals under the current culture; for
        // example, 1234567.8 shows as 1,234,568 in en-US.
        text_score.text = Game.Instance.getTotalScore().ToString("n0");
        text_bestscore.text = Configuration.Instance.getBestScore().ToString("n0");
    }

    private void showOptions()
    {
        Destroy(this.gameObject);
        // The panel is destroyed before the options GUI prefab, looked up by name in PrefabsList,
        // is instantiated; Destroy itself takes effect at the end of the frame.
        Instantiate(GameObject.Find("PrefabsList").GetComponent<PrefabsList>().getGui("GuiOptions"));
    }

    private void showLeaderboard()
    {
        GameObject.Find("LeaderBoard").GetComponent<LeaderBoard>().showLeaderBoardScore();
    }

    #endregion
}

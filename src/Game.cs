/*
 * Runs one game session as a singleton: spawns the skater, links the camera, resets the spawners,
 * and tracks coins, multiplier, magnet time, distance and score. A loss starts a one-second delay,
 * then offers a paid revive if run and stored coins cover the price, or ends the game, pays the
 * run's coins into the store and reports the score. Other components reach it through Instance.
 */
using UnityEngine;

public class Game : MonoBehaviour, IBXListener
{
    private const int _toReviveMinimunPrice = 100;

    [SerializeField]
    private ObjectSpawner _objectSpawner;
    [SerializeField]
    private StreetSpawner _streetSpawner;
    [SerializeField]
    private CoinSpawner _coinSpawner;
    [SerializeField]
    private PowerUpsSpawner _powerUpsSpawner;

    [SerializeField]
    public float StreetWidth;

    [SerializeField]
    private float _imanMaxTime;
    [SerializeField]
    private float _imanLevelIncrement;
    private float _imanBaseTime;

    [SerializeField]
    private int _multiplierLevelIncrement;

    [SerializeField]
    private SoundManager _soundmanager;

    [SerializeField]
    public float _continueCoinsFactor;

    [SerializeField]
    private int _reviveTimes;

    private int _toReviveActualPrice;
    private int _toReviveLastPrice;

    private PrefabsList _prefabs;

    private int _multiplier;
    private int _multiplierLevel;

    private int _imanlevel;
    private float _imanTimer;

    private float _gameOverTimer = 0f;
    private bool _gameOver = false;

    private bool _bypass;

    private int _coinsCount;

    private int _continuesUsedCoins;

    private int _coinsStore;

    private int _totalScore;
    private int _storedTotalScore;

    private int _storedCoins;

    private int _actualDistance;

    private GameObject _skater;


    private bool isGameRunning;

    private static Game _instance;
    public static Game Instance
    {
        get
        {
            return _instance;
        }
    }


    /// <summary>
    /// Unlike the SDK it is not kept across scenes; a second copy destroys its whole object.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        _prefabs = GameObject.Find("PrefabsList").GetComponent<PrefabsList>();

        // The skater prefab depends on the stored skater type; the camera gets its transform and
        // the street width.
        _skater = Instantiate(_prefabs.getSkater(Configuration.Instance.getSkaterType())) as GameObject;
        GameObject.Find("Main Camera").GetComponent<CameraController>().init(_skater.transform, StreetWidth);
        GameObject.Find("MusicManager").GetComponent<MusicManager>().setInGameMusic();

        loadUpgrades();
        // The inspector value is kept as the base before reset adds the upgrade bonus to
        // _imanMaxTime.
        _imanBaseTime = _imanMaxTime;

        reset();
    }

    private bool _calledFromPaused = false;

    // Update is called once per frame
    void Update()
    {
        if (isGameRunning)
        {
            _actualDistance = (int)_skater.transform.position.z;
        }

        // The loss delay counts down here and then shows the end screen once.
        if (_gameOver)
        {
            if (_gameOverTimer > 0f)
            {
                _gameOverTimer -= Time.deltaTime;
            }
            else
            {
                showEndGame();
                _gameOver = false;
            }
        }

        if (_imanTimer > 0)
        {
            _imanTimer -= Time.deltaTime;
        }
    }

    public void reset()
    {
        reset(false);
    }

    private void reset(bool pContinue) {
        _bypass = false;
        _calledFromPaused = false;
        _gameOver = false;
        _gameOverTimer = 0f;
        // A new run clears all run state and restarts every spawner; a continue keeps coins, score
        // and distance, restarts the skater where it stopped and clears the obstacles ahead of it.
        if (!pContinue)
        {
            _skater.GetComponent<Skater>().reset(0);

            _storedTotalScore = 0;

            // Example: level 2 with increment 2 gives 4; level 0 gives 0, which is raised to 1.
            _multiplier = _multiplierLevel * _multiplierLevelIncrement;
            if (_multiplier == 0)
            {
                _multiplier = 1;
            }

            // Each upgrade level lengthens the base magnet time.
            _imanMaxTime = _imanBaseTime + _imanlevel * _imanLevelIncrement;
            _imanTimer = 0;

            _coinsCount = 0;

            _continuesUsedCoins = 0;

            // Coins already in the store are cached here and count toward revives.
            _coinsStore = (int)Market.Store.Instance.FindCoin().Stock;

            _storedCoins = 0;

            _toReviveLastPrice = 0;

            _streetSpawner.reset();
            _coinSpawner.reset();
            _powerUpsSpawner.reset();
            _objectSpawner.reset();

            Debug.Log("Comienza el juego");
        }
        else
        {
            Debug.Log("Continua el juego");
            _skater.GetComponent<Skater>().reset(_skater.transform.position.z);

            _objectSpawner.deleteFrontObstacles();
        }
        setInGame(true);
    }

    public GameObject getSkater() {
        return _skater;
    }

    public void addCoin() {
        // Each coin is worth the current multiplier. The stored total keeps every coin of the
        // run for the score, those later spent on a revive too.
        _coinsCount += _multiplier;
        _storedCoins += _multiplier;
        _soundmanager.playCoin();
    }

    public void setPowerUp(string pTag) {
        if (pTag == "Multiplicador")
        {
            _multiplier += 1;
        }
        else if (pTag == "Iman")
        {
            // Magnet pickups stack: two in a row add twice the maximum time.
            _imanTimer += _imanMaxTime;
        }
        _soundmanager.playPowerup();
    }

    public int getMultiplier() {
        return _multiplier;
    }

    public bool getIman() {
        return _imanTimer > 0;
    }

    public float getImanTimer()
    {
        return _imanTimer;
    }

    public int getDistance() {
        return _actualDistance;
    }

    public int getCoinsCount() {
        return _coinsCount;
    }

    public int getStoredCoins()
    {
        return _storedCoins;
    }

    public int getScore()
    {
        // Stored coins already include the multiplier: 15 of them over 500 units score 650.
        return (_storedCoins*10 + 1*_actualDistance);
    }

    public int getTotalScore()
    {
        return getScore();
    }

    public int getTotalCoins() {
        return _coinsStore + _coinsCount;
    }

    public void updateCoinsOnRevive()
    {
        // Pays from the run's coins first and takes the rest from the store. Example: price 100,
        // with 40 in the run and 200 stored, takes 60 from the store and leaves the run at 0. If
        // both together fall short, the game ends.
        if (_coinsCount >= _toReviveLastPrice)
        {
            _coinsCount -= _toReviveLastPrice;
        }
        else
        {
            int missingCoins = _toReviveLastPrice - _coinsCount;
            if (_coinsStore >= missingCoins)
            {
                Market.Store.Instance.TakeCoins(missingCoins);
                _coinsStore = (int)Market.Store.Instance.FindCoin().Stock;
                _coinsCount = 0;
            }
            else
            {
                setGameOver();
            }
        }
    }


    public void calculateContinuePrice()
    {
        // Each price is two and a half times the last in integer steps, at least 100: 100, 250,
        // 625, 1562.
        _toReviveActualPrice = _toReviveLastPrice * 2 + _toReviveLastPrice / 2;


        if( _toReviveActualPrice < _toReviveMinimunPrice )
        {
            _toReviveActualPrice = _toReviveMinimunPrice;
        }

        // The last price is cleared only by a new run, so prices keep rising across revives within
        // one run.
        _toReviveLastPrice = _toReviveActualPrice;
    }

    public int getCoinsToContinue()
    {
        return _toReviveActualPrice;
    }

    public void updateDistance()
    {
    }

    private void savePlayerData()
    {
        // Only the run coins left after revives go to the store; the score goes to the local best
        // and, when a LeaderBoard object exists in the scene, to it too.
        Market.Store.Instance.GiveCoins(getCoinsCount());

        Configuration.Instance.reportScore(getTotalScore());
        GameObject leaderBoard = GameObject.Find("LeaderBoard");
        if (leaderBoard != null)
        {
            leaderBoard.GetComponent<LeaderBoard>().reportScore(getTotalScore());
        }
    }

    public void setInPause()
    {
        // A time scale of zero freezes physics and time-scaled updates until setInGame or
        // setMainMenu sets it back to 1.
        Time.timeScale = 0;
        Instantiate(_prefabs.getGui("GuiOptions"));
    }

    public void setContinue()
    {
        // Adds the current price to the coins used on continues, then restarts in place without
        // clearing the run.
        _continuesUsedCoins += getCoinsToContinue();
        reset(true);
    }

    public void setInGame()
    {
        Time.timeScale = 1;
        Instantiate(_prefabs.getGui("GuiHud"));
    }
    /// <summary>
    /// Marks the run as active and opens the HUD with its countdown; reset calls this for new runs
    /// and continues alike.
    /// </summary>
    public void setInGame(bool pCountDown)
    {
        Time.timeScale = 1;
        isGameRunning = true;
        GameObject _gui = Instantiate(_prefabs.getGui("GuiHud")) as GameObject;
        _gui.GetComponent<GuiHud>().setCountDown();
    }

    public void setGameLose()
    {
        // The flag lets only the first loss of each life count; reset clears it.
        if (!_bypass)
        {
            Debug.Log("setGameLose()");
            _bypass = true;
            _gameOver = true;
            _gameOverTimer = 1f;
            // Stopping the run freezes the reported distance at the point of the loss.
            isGameRunning = false;
            Destroy(GameObject.FindGameObjectWithTag("GuiHud"));
            Debug.Log("Stored coins: " + _storedCoins);
        }
    }

    private bool isEnoughCoins()
    {
        bool _value = false;

        int totalCoins = _coinsStore + _coinsCount;

        if (totalCoins >= getCoinsToContinue())
        {
            _value = true;
        }

        return _value;
    }

    void showEndGame()
    {
        // The ad request is sent on each loss, before the revive offer.
        CaldalinSDK.Instance.UnityAd(null);
        calculateContinuePrice();
        // Counts stored and run coins together, matching how updateCoinsOnRevive pays.
        if ( isEnoughCoins() )
        {
            Instantiate(_prefabs.getGui("GuiContinue"));
        }
        else
        {
            setGameOver();
        }
    }

    public void setGameOver()
    {
        Destroy(GameObject.FindGameObjectWithTag("GuiHud"));
        savePlayerData();
        Instantiate(_prefabs.getGui("GuiGameOver"));
    }

    public void setMainMenu()
    {
        Time.timeScale = 1;
        savePlayerData();
        _calledFromPaused = true;
    }

    public SoundManager getSoundManager()
    {
        return _soundmanager;
    }

    #region upgrades
    void loadUpgrades()
    {
        // Upgrade levels are the quantities of the matching store tickets.
        _multiplierLevel = (int)Market.Store.Instance.FindPowerUpUpgradeTicket("multiplicador").Quantity;

        _imanlevel = (int)Market.Store.Instance.FindPowerUpUpgradeTicket("iman").Quantity;
    }
    #endregion

    public PrefabsList getPrefabs()
    {
        return _prefabs;
    }

    void OnDestroy()
    {
        // The music manager may already be gone at teardown; then there is nothing to switch.
        MusicManager musicManager = GameObject.Find("MusicManager")?.GetComponent<MusicManager>();
        if (musicManager)
        {
            musicManager.setMenuMusic();
        }
    }



    #region IBXListener implementation

    public void onAdLoadClosed()
    {
    }

    public void onAdWinClosed()
    {
    }

    public void onAdLoseClosed()
    {
    }

    public void onAdExitClosed()
    {
    }

    public void onAdRewardedClosed()
    {
    }

    public void onConsentResult(bool hasChanged, bool currentValue, bool restartApp)
    {

    }
    #endregion
}

/*
 * Runs the tutorial scene as a linear state machine. Awake creates the skater, points the camera
 * at it and creates the HUD; nextState then advances one state per call. Timed states chain
 * themselves with Invoke. Prompt states nearly freeze time and set _waitControl, so Update
 * advances once the HUD reports continue. Helpers place obstacles, coins and power-ups relative to
 * the skater, SkaterTutorial and pickups call back in, and the last state loads the main menu.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
	/// <summary>
	/// Order matters: nextState increments the value and runs the case for the new state. A state
	/// without a case, or without an Invoke or wait, would stall the flow.
	/// </summary>
	private enum eTutorialState
	{
		init = 0,
		welcome,
		waitWelcome,
		tilt,
		waitTilt,
		dragUp,
		waitDragUp,
		desactiveDragUp,
		dragDown,
		takeCoins,
		desactiveAllInput,
		showIcons,
		takePowerUps,
		desactiveIndicadorMultiplier,
		activeIndicadorCoin,
		changeButtons,
		waitPause,
		changeCamera,
		waitChangeCamera,
		play,
		waitPlay,
		finish,
		exit
	}
	private eTutorialState _state;

	/// <summary>
	/// Street width passed to the camera and read by SkaterTutorial in Start.
	/// </summary>
	[SerializeField] public float StreetWidth;

	private Transform _skater;
	private PrefabsList _prefabs;
	private GuiHudTutorial _hud;
	/// <summary>
	/// True while a prompt is waiting for the player; Update only polls the HUD then.
	/// </summary>
	private bool _waitControl;
	private bool _iman;

	#region Tutorial

	//-----------------------------------------------------------------------------------------
	private void Awake ()
	{
		_state = eTutorialState.init;
		_waitControl = false;

		_prefabs = GameObject.Find("PrefabsList").GetComponent<PrefabsList>();

		// Instanciar el skater
		GameObject skaterTMP = (GameObject)Instantiate(_prefabs.getSkaterTutorial());
		// Named "Skater" so that StreetSpawnerTutorial can find it.
		skaterTMP.name = "Skater";
		_skater = skaterTMP.transform;

		// iniciar la camara
		GameObject.Find("Main Camera").GetComponent<CameraController> ().init(skaterTMP.transform,StreetWidth);

		// instanciar el GUI
		GameObject hudTMP = (GameObject)Instantiate(_prefabs.getGui("GuiHudTutorial"));
		_hud = hudTMP.GetComponent<GuiHudTutorial>();
		_hud.setSkater(skaterTMP);

		_iman = false;

		// Starts the flow shortly after load; the first call moves from init to welcome.
		Invoke("nextState",0.1f);
	}
	//-----------------------------------------------------------------------------------------
	private void Update ()
	{
		// Clearing the HUD flag before advancing stops one continue press from skipping two
		// prompts.
		if(_waitControl && _hud.getContinue())
		{
			_hud.setContinue(false);
			_waitControl = false;
			nextState();
		}
	}

	//-----------------------------------------------------------------------------------------
	// el estado actual del tutorial esta acabado y pasas al siguiente
	private void nextState ()
	{
		_state++;

		switch(_state)
		{
		case eTutorialState.welcome:
			_hud.showText("欢迎来到教程!");
			_hud.setActiveTilt(false);
			_hud.setActiveDragUp(false);
			_hud.setActiveDragDown(false);
			Invoke("nextState",2.0f);
			break;
		case eTutorialState.waitWelcome:
			_hud.showText(string.Empty);
			Invoke("nextState",1.0f);
			break;
		case eTutorialState.tilt:
			_hud.showText("倾斜你的设备来控制你的滑板.");
			// A time scale of 0.0001 nearly freezes play during the prompt. Invoke delays run on
			// scaled time, so prompt states advance only through Update, and the next state
			// restores the scale to 1.
			Time.timeScale = 0.0001f;
			_hud.showIndicadorTilt(true);
			_hud.setActiveTilt(true);
			_hud.setContinue(false);
			_waitControl = true;
			// The obstacle spawns 55 units ahead while time is nearly stopped, so it is already
			// waiting when the prompt is dismissed.
			spawnObstacle(true);
			break;
		case eTutorialState.waitTilt:
			_hud.showText(string.Empty);
			_hud.showIndicadorTilt(false);
			Time.timeScale = 1.0f;
			Invoke("nextState",5.0f);
			break;
		case eTutorialState.dragUp:
			_hud.showText("向上拖动以跳跃.");
			Time.timeScale = 0.0001f;
			_hud.setActiveTilt(false);
			_hud.setActiveDragUp(true);
			_hud.showIndicadorDragUp(true);
			_hud.setContinue(false);
			_waitControl = true;
			spawnObstacle(false);
			break;
		case eTutorialState.waitDragUp:
			_hud.showText(string.Empty);
			_hud.showIndicadorDragUp(false);
			Time.timeScale = 1.0f;
			Invoke("nextState",3.0f);
			break;
		case eTutorialState.desactiveDragUp:
			_hud.setActiveDragUp(false);
			Invoke("nextState",2.0f);
			break;
		case eTutorialState.dragDown:
			_hud.showText("向下拖动以蹲下.");
			Time.timeScale = 0.0001f;
			_hud.setActiveDragUp(false);
			_hud.setActiveDragDown(true);
			_hud.showIndicadorDragDown(true);
			_hud.setContinue(false);
			_waitControl = true;
			break;
		case eTutorialState.takeCoins:
			_hud.showText(string.Empty);
			Time.timeScale = 1.0f;
			_hud.showIndicadorDragDown(false);
			_hud.setActiveTilt(true);
			// Ten coins in the centre lane, starting 25 units ahead.
			spawnCoins(0,25);
			Invoke("nextState",6.0f);
			break;
		case eTutorialState.desactiveAllInput:
			_hud.setActiveTilt(false);
			_hud.setActiveDragUp(false);
			_hud.setActiveDragDown(false);
			Invoke("nextState",0.1f);
			break;
		case eTutorialState.showIcons:
			_hud.showIcons(true);
			// The delay scales with the current time scale. takeCoins restored it to 1, so this
			// gives 5 s.
			Invoke("nextState",5.0f*Time.timeScale);
			break;
		case eTutorialState.takePowerUps:
			Time.timeScale = 1.0f;
			_hud.showIcons(false);
			// Coin rows in the left and right lanes start 60 units ahead; the magnet and the
			// multiplier are placed by spawnPowerUps.
			spawnCoins(-1,60);
			spawnCoins(1,60);
			spawnPowerUps();
			Invoke("nextState",6.0f);
			break;
		case eTutorialState.desactiveIndicadorMultiplier:
			_hud.showIndicadorMultiplicador(false);
			Invoke("nextState",3.0f);
			break;
		case eTutorialState.activeIndicadorCoin:
			Invoke("nextState",0.1f);
			break;
		case eTutorialState.changeButtons:
			Time.timeScale = 0.0001f;
			_hud.showIndicadorPause(true);
			_hud.showText("\n\n在暂停节目你可以改变\n控制方式.\n\n让我们现在尝试按钮控制器设置.");
			_hud.setIman(false);
			_hud.setActivePauseButton();
			_hud.setContinue(false);
			_waitControl = true;
			break;
		case eTutorialState.waitPause:
			_hud.showIndicadorPause(false);
			_hud.setButtons(true);
			_hud.showText(string.Empty);
			Time.timeScale = 1.0f;
			Invoke("nextState",6.0f);
			break;
		case eTutorialState.changeCamera:
			Time.timeScale = 0.0001f;
			_hud.showIndicadorCamera(true);
			_hud.showText("按这个按钮控制\n相机的设置.");
			_hud.setActiveCameraButton();
			_hud.setButtons(false);
			_hud.setContinue(false);
			_waitControl = true;
			break;
		case eTutorialState.waitChangeCamera:
			_hud.showText(string.Empty);
			_hud.showIndicadorCamera(false);
			Time.timeScale = 1.0f;
			Invoke("nextState",3.0f);
			break;
		case eTutorialState.play:
			_hud.showText("你知道滑板的基本知识.\n 现在我们试着混合一下.");
			_hud.setButtons(true);
			Invoke("nextState",5.0f);
			// Obstacles for the final free run are placed while the message shows. waitPlay is the
			// only state in which a collision respawns the skater.
			spawnObjects();
			break;
		case eTutorialState.waitPlay:
			_hud.showText(string.Empty);
			Invoke("nextState",20.0f);
			break;
		case eTutorialState.finish:
			_hud.showText("教程完成!\n你现在可以玩了.");
			Invoke("nextState",5.0f);
			break;
		case eTutorialState.exit:
			// Loading the menu destroys this object, and OnDestroy then resets the time scale.
			UnityEngine.SceneManagement.SceneManager.LoadScene("SceneMainMenu");
			break;
		}
	}

	#endregion

	#region Place prefabs

	//-----------------------------------------------------------------------------------------
	// iniciar los obstaculos
	private void spawnObjects ()
	{
		// Four obstacles at 100, 125, 150 and 175 units ahead; 100/numTMP is integer division, 25
		// here. They are parented to an object named "Objects", which resetSkater searches.
		int numTMP = 4;

		GameObject objectsTMP = new GameObject("Objects");

		for(int i = 0; i < numTMP; i++)
		{
			GameObject objTMP = (GameObject)Instantiate(_prefabs.getObstacleTutorial (),new Vector3(0,0,_skater.position.z + 100.0f + (100/numTMP) *i),Quaternion.identity);
			objTMP.transform.parent = objectsTMP.transform;
		}
	}
	//-----------------------------------------------------------------------------------------
	// iniciar los obstaculos
	private void spawnObstacle (bool pJump)
	{
		GameObject objTMP;

		if(pJump)
		{
			objTMP = _prefabs.getObstacleToJump();
		}
		else
		{
			objTMP = _prefabs.getObstacleToDuck();
		}

		// Placed on the centre line, 55 units ahead of the skater.
		Vector3 pos = new Vector3(0,0,_skater.position.z + 55.0f);
		
		Instantiate(objTMP,pos,Quaternion.identity);
	}
	//-----------------------------------------------------------------------------------------
	private void spawnPowerUps ()
	{
		GameObject objTMP = _prefabs.getIman();

		// The magnet goes 10 units ahead in the skater's current lane at height 1, and the
		// multiplier goes 30 units further, at 40.
		Vector3 posTMP = new Vector3(_skater.position.x,1,_skater.position.z+10.0f);

		Instantiate(objTMP,posTMP,Quaternion.identity);

		GameObject multi_TMP = _prefabs.getMultiplicador();

		posTMP.z += 30.0f;
		
		Instantiate(multi_TMP,posTMP,Quaternion.identity);
	}

	//-----------------------------------------------------------------------------------------
	private void spawnCoins (int posX, int despZ)
	{
		// Lane index -1, 0 or 1 maps to x -2, 0 or 2.
		int posXTMP = posX * 2;

		GameObject coinPrefab = _prefabs.getCoin();

		GameObject coinsTMP = new GameObject("Coins");
		
		int numTMP = 10;
		int distTMP = 50;
		
		for(int i = 0; i < numTMP; i++)
		{
			// Spacing is (50 × 0.5) / 10 = 2.5, so with despZ 25 the ten coins sit from 25 to 47.5
			// units ahead.
			Vector3 _coinPosition = new Vector3(posXTMP,1.0f, _skater.position.z + despZ + (distTMP*0.5f)/numTMP * i);
			GameObject coin = (GameObject)Instantiate(coinPrefab,_coinPosition,Quaternion.identity);
			coin.GetComponent<CoinController>().init(0.25f,true,_skater);
			
			coin.transform.parent = coinsTMP.transform;
		}
	}

	#endregion

	#region Public members
	//-----------------------------------------------------------------------------------------
	public void setIman ()
	{
		_iman = true;

		// Only coins tagged "Coin" that exist at this moment are marked.
		GameObject[] coinsTmp = GameObject.FindGameObjectsWithTag("Coin");

		foreach(GameObject currentCoin in coinsTmp) 
		{
			currentCoin.GetComponent<CoinController>().setImanted();
		}

		_hud.setIman(true);
		_hud.showIndicadorIman(true);
	}
	//-----------------------------------------------------------------------------------------
	public void setMultiplicador ()
	{
		_hud.showIndicadorIman(false);
		_hud.showIndicadorMultiplicador(true);
		_hud.setMultiplicador();
	}
	//-----------------------------------------------------------------------------------------
	public bool getIman ()
	{
		return _iman;
	}
	//-----------------------------------------------------------------------------------------
	public void addCoin ()
	{
		_hud.addCoin();
	}
	//-----------------------------------------------------------------------------------------
	public void setCollision ()
	{
		// A respawn is scheduled only during the final free run; in other states this call does
		// nothing.
		if(_state == eTutorialState.waitPlay)
		{
			Invoke("resetSkater",1.0f);
		}
	}
	#endregion

	#region Private members
	//-----------------------------------------------------------------------------------------
	// cuando el skater choca vuelve atrás con un poco de velocidad
	private void resetSkater ()
	{
		// Obstacles within 10 units of the skater are destroyed so the respawned skater does not
		// collide again at once. The "Objects" container comes from spawnObjects, which has
		// already run by the time waitPlay starts.
		foreach (Transform child in GameObject.Find("Objects").transform)
		{
			if(Vector3.Distance(_skater.transform.position,child.position) < 10)
			{
				Destroy(child.gameObject);
			}
		}

		//show the backgound panel to see the respawn action and not see how the prefabs and the skater we reset
		_hud.showBgRespawn();

		// Respawns at the current z, which clears the collision flag and lets input through again.
		_skater.GetComponent<SkaterTutorial>().reset(_skater.transform.position.z);
	}
	
	#endregion

	#region set the timeScale to normal

	//-----------------------------------------------------------------------------------------
	private void OnDestroy()
	{
		// Restores normal time in case the scene ends during a frozen prompt.
		Time.timeScale = 1.0f;
	}

	#endregion
}

using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
	/// <summary>A fresh app, from the main menu through skater selection into a run.</summary>
	static Skater Run(float coins = 0, eInputMode mode = eInputMode.gestures)
	{
		Play.Start();
		Configuration.Instance.setInputMode(mode);
		if (coins > 0) Play.Store.GiveCoins(coins);
		Play.ToRun();
		return Game.Instance.getSkater().GetComponent<Skater>();
	}

	// x = -1 lies between two lanes, clear of the easy obstacles and of the coins; x = 0 is the centre lane.
	static void PutAt(Skater skater, float x, float z) => skater.transform.position = new Vector3(x, 0.1f, z);

	static bool Running => (bool)Play.Field(Game.Instance, "isGameRunning");

	static void RideToCrash()
	{
		for (int i = 0; i < 120 && Running; i++) Play.Do("wait 0.25");
		Assert.False(Running);
	}

	[Fact]
	public void ARunCountsDownRollsOnUnderTheHudAndEndsAtACrash()
	{
		Skater skater = Run();
		PutAt(skater, -1, skater.transform.position.z);
		// The background, then 3, 2, 1 and GO, each shown in its second, the later ones still clear.
		Renderer[] numbers = new[] { "_bg", "_3", "_2", "_1", "_go" }.Select(Play.Get<Renderer>).ToArray();
		for (int shown = 0; shown < 5; shown++)
		{
			Play.Do(shown == 0 ? "wait 0.4" : "wait 1");
			for (int n = shown; n < 5; n++) Assert.Equal(n == shown, numbers[n].material.color.a > 0);
		}
		Play.Do("wait 2");
		Assert.False(Play.Shown("_countdown"));

		float z = skater.transform.position.z;
		Play.Do("wait 1");
		Assert.True(skater.transform.position.z > z + 10);
		Assert.InRange(Game.Instance.getDistance(), (int)skater.transform.position.z - 1, (int)skater.transform.position.z);
		Assert.Equal(Game.Instance.getDistance() + " 米", Play.Text("TextDistance"));
		Assert.Equal(Game.Instance.getScore().ToString(), Play.Text("TextScore"));
		Assert.Equal("0", Play.Text("TextCoins"));
		Assert.Equal("1", Play.Text("TextMultiplier"));

		// Back in the centre lane the skater meets an obstacle: the HUD goes and the distance stops.
		PutAt(skater, 0, skater.transform.position.z);
		RideToCrash();
		Assert.False(Play.Shown("btn_pause"));
		int distance = Game.Instance.getDistance();
		Play.Do("wait 0.5");
		Assert.Equal(distance, Game.Instance.getDistance());
		// Without coins for a continue, game over follows a second after the crash.
		Assert.False(Play.Shown("btn_retry"));
		Play.Do("wait 0.7");
		Assert.True(Play.Shown("btn_retry"));
		Assert.False(Play.Shown("btn_yes"));
	}

	[Fact]
	public void ButtonsSteerInButtonsModeAndTiltInGesturesMode()
	{
		Skater skater = Run(mode: eInputMode.buttons);
		Play.Do("tilt 0.5", "wait 0.5");
		Assert.Equal(0, skater.transform.position.x);
		Play.Do("tilt 0", "hold btn_left 1");
		Assert.True(skater.transform.position.x < -1);

		skater = Run(mode: eInputMode.gestures);
		Assert.False(Play.Shown("btn_left"));
		Play.Do("tilt 0.5", "wait 1");
		Assert.True(skater.transform.position.x > 1);
	}

	[Fact]
	public void SwipesJumpAndCrouchUntilTheirAnimationsEnd()
	{
		Skater skater = Run();
		Animator animator = skater.gameObject.GetComponentsInChildren<Animator>()[0];
		Play.Do("wait 0.5", "swipe up");
		Assert.Equal("jump0", animator.lastTrigger);
		Assert.True((bool)Play.Field(skater, "_jump"));
		Play.Do("wait 0.8");
		Assert.False((bool)Play.Field(skater, "_jump"));

		Play.Do("swipe down");
		Assert.Equal("crouch", animator.lastTrigger);
		Assert.True((bool)Play.Field(skater, "_crouch"));
		Play.Do("wait 0.8");
		Assert.False((bool)Play.Field(skater, "_crouch"));
	}

	[Fact]
	public void PauseFreezesTheRunUnderOptionsAndBackResumesIt()
	{
		Skater skater = Run();
		foreach (string pause in new[] { "tap btn_pause", "key escape" })
		{
			Play.Do("wait 1", pause);
			Assert.True(Play.Shown("btn_inputGestures"));
			Assert.False(Play.Shown("btn_pause"));
			Assert.Equal(0, Time.timeScale);
			float z = skater.transform.position.z;
			Play.Do("wait 2");
			Assert.Equal(z, skater.transform.position.z);
			Play.Do("tap btn_back", "wait 1");
			Assert.False(Play.Shown("btn_inputGestures"));
			Assert.True(Play.Shown("btn_pause"));
			Assert.Equal(1, Time.timeScale);
			Assert.True(skater.transform.position.z > z + 10);
		}
	}

	[Fact]
	public void TheCameraButtonCyclesTheViewAndTheChoiceIsKept()
	{
		Run();
		CameraController camera = Play.Get<CameraController>("Main Camera");
		Assert.Equal(3, camera._indiceCamara);
		Play.Do("tap btn_camara", "wait 0.1");
		Assert.Equal(0, camera._indiceCamara);
		// The first view rides 3 high behind the skater, the fourth 4 high.
		Assert.Equal(3, camera.transform.position.y);
		Play.Do("tap btn_camara");
		Assert.Equal(1, camera._indiceCamara);

		Play.Restart();
		Play.ToRun();
		Play.Do("wait 0.1");
		Assert.Equal(1, Play.Get<CameraController>("Main Camera")._indiceCamara);
		Assert.Equal(5, Play.Get<CameraController>("Main Camera").transform.position.y);
	}

	[Fact]
	public void PowerUpsStackAndEachCoinCountsTimesTheMultiplier()
	{
		Skater skater = Run();
		PutAt(skater, -1, skater.transform.position.z);
		Play.Do("wait 10");
		Assert.Equal(0, Game.Instance.getCoinsCount());
		// As the skater's collider does on touching each power-up: +1 per multiplier, magnet time adds up.
		Game.Instance.setPowerUp("Multiplicador");
		Game.Instance.setPowerUp("Multiplicador");
		Game.Instance.setPowerUp("Iman");
		Game.Instance.setPowerUp("Iman");
		Assert.Equal(3, Game.Instance.getMultiplier());
		Assert.Equal(10, Game.Instance.getImanTimer(), 3);

		// The magnet pulls in the coins of the other lanes.
		HashSet<CoinController> taken = new HashSet<CoinController>();
		for (int i = 0; i < 40; i++)
		{
			Play.Do("wait 0.1");
			taken.UnionWith(Object.FindObjectsOfType<CoinController>().Where(c => (bool)Play.Field(c, "_collision")));
		}
		int coins = Game.Instance.getCoinsCount();
		Assert.NotEmpty(taken);
		Assert.Equal(3 * taken.Count, coins);
		Assert.Equal(coins.ToString(), Play.Text("TextCoins"));
		Assert.Equal("3", Play.Text("TextMultiplier"));

		// Ten seconds on, the magnet is gone and coins stay where they are.
		Play.Do("wait 7");
		Assert.False(Game.Instance.getIman());
		coins = Game.Instance.getCoinsCount();
		Play.Do("wait 4");
		Assert.Equal(coins, Game.Instance.getCoinsCount());
	}

	[Fact]
	public void StreetsObstaclesCoinsAndCarsAreLaidAheadAndClearedBehind()
	{
		Skater skater = Run();
		PutAt(skater, -1, skater.transform.position.z);
		Play.Do("wait 20");
		float z = skater.transform.position.z;
		Transform streets = GameObject.Find("Streets").transform, obstacles = GameObject.Find("Obstacles").transform;
		Transform coins = ((GameObject)Play.Field(Play.Get<CoinSpawner>("CoinSpawner"), "_coins")).transform;
		// Each is cleared once 100 behind, looked at whenever a new one is laid.
		foreach ((Transform laid, float kept) in new[] { (streets, 150f), (obstacles, 160f), (coins, 140f) })
		{
			Assert.Contains(laid.Cast<Transform>(), t => t.position.z > z);
			Assert.All(laid.Cast<Transform>(), t => Assert.True(t.position.z > z - kept));
		}
		// Far along, cars come in turn with the obstacles.
		PutAt(skater, -1, 1300);
		Play.Do("wait 1");
		Assert.Contains(obstacles.Cast<Transform>(), t => t.tag == "Car" && t.position.z > skater.transform.position.z);
	}

	[Fact]
	public void FartherAlongTheSkaterSpeedsUpToItsCapAndObstaclesTurnHard()
	{
		Skater skater = Run();
		Rigidbody body = skater.GetComponent<Rigidbody>();
		Transform spawner = GameObject.Find("ObjectSpawner").transform;
		Transform obstacles = GameObject.Find("Obstacles").transform;
		// Easy ones among the four of the newest obstacle row, the skater placed at z.
		int Easy(float z)
		{
			List<Transform> row;
			do
			{
				PutAt(skater, -1, z);
				while (spawner.position.z < skater.transform.position.z) PlayerLoop.Frame();
				row = obstacles.Cast<Transform>().TakeLast(4).ToList();
				z = spawner.position.z + 1;
			}
			while (row.Any(t => t.tag == "Car"));
			return row.Count(t => t.tag == "Obstacle");
		}

		// 10 + 0.01 per unit, up to 20.
		PutAt(skater, -1, 500);
		PlayerLoop.Frame();
		Assert.Equal(15, body.velocity.z, 3);
		Assert.Equal(4, Easy(500));
		PutAt(skater, -1, 3000);
		PlayerLoop.Frame();
		Assert.Equal(20, body.velocity.z, 3);
		Assert.Equal(3, Easy(3000));
		Assert.Equal(2, Easy(7500));
		Assert.Equal(1, Easy(10500));
		Assert.Equal(0, Easy(16000));
	}

	[Fact]
	public void AContinueCosts100Then250Then625AndResumesWhereTheSkaterFell()
	{
		Run(coins: 1000);
		foreach (int price in new[] { 100, 250, 625 })
		{
			RideToCrash();
			Play.Do("wait 1.1");
			int total = Game.Instance.getTotalCoins(), distance = Game.Instance.getDistance();
			Assert.Equal(price.ToString(), Play.Text("text_coins"));
			Assert.Equal(total.ToString(), Play.Text("textCoinsTotal"));
			Play.Do("tap btn_yes", "wait 1.6");
			Assert.False(Play.Shown("btn_yes"));
			Assert.True(Play.Shown("btn_pause"));
			Assert.Equal(total - price, Game.Instance.getTotalCoins());
			Assert.InRange(Game.Instance.getDistance(), distance, distance + 2);
		}
	}

	[Fact]
	public void NoTheBackKeyOrTheCountdownsEndLeadToGameOverUnpaid()
	{
		foreach (string answer in new[] { "tap btn_no", "key escape", "wait 9" })
		{
			Run(coins: 1000);
			RideToCrash();
			Play.Do("wait 1.1");
			Assert.Equal("10", Play.Text("_text"));
			Play.Do(answer);
			if (answer == "wait 9")
			{
				Assert.True(Play.Shown("btn_yes"));
				Play.Do("wait 1.5");
			}
			Assert.False(Play.Shown("btn_yes"));
			Assert.True(Play.Shown("btn_retry"));
			// Nothing paid; the run's own coins are added.
			Assert.Equal(1000 + Game.Instance.getCoinsCount(), Play.Coins);
		}
	}

	[Fact]
	public void TheContinueIsPaidFromTheRunsCoinsFirstThenFromTheStore()
	{
		Run(coins: 1000);
		// As the skater's collider does for each coin it touches.
		for (int i = 0; i < 30; i++) Game.Instance.addCoin();
		RideToCrash();
		Play.Do("wait 1.1");
		int run = Game.Instance.getCoinsCount();
		Play.Do("tap btn_yes", "wait 1.6");
		// 100: all the run's coins, the rest from the store.
		Assert.Equal(0, Game.Instance.getCoinsCount());
		Assert.Equal(1000 - (100 - run), Play.Coins);
		int spent = run + 250;

		for (int i = 0; i < 300; i++) Game.Instance.addCoin();
		RideToCrash();
		Play.Do("wait 1.1");
		run = Game.Instance.getCoinsCount();
		float store = Play.Coins;
		Play.Do("tap btn_yes", "wait 1.6");
		// 250, covered by the run's coins alone.
		Assert.Equal(run - 250, Game.Instance.getCoinsCount());
		Assert.Equal(store, Play.Coins);

		// Game over: each coin collected counts once, those spent on revives too.
		RideToCrash();
		Play.Do("wait 1.1", "tap btn_no");
		int collected = spent + Game.Instance.getCoinsCount();
		Assert.Equal(collected.ToString(), Play.Text("text_coins"));
		Assert.Equal((collected * 10 + Game.Instance.getDistance()).ToString("n0"), Play.Text("text_score"));
	}

	[Fact]
	public void TheScoreIsTenPerCoinPlusTheDistance()
	{
		Skater skater = Run();
		PutAt(skater, -1, skater.transform.position.z);
		Play.Do("wait 6");
		// As the collider does: the magnet brings in some coins.
		Game.Instance.setPowerUp("Iman");
		Play.Do("wait 5");
		Assert.True(Game.Instance.getCoinsCount() > 0);
		Assert.Equal(Game.Instance.getCoinsCount() * 10 + Game.Instance.getDistance(), Game.Instance.getScore());
		Assert.Equal(Game.Instance.getScore().ToString(), Play.Text("TextScore"));
	}

	[Fact]
	public void GameOverShowsTheRunAndTheBestScoreKeptAcrossRestarts()
	{
		Skater skater = Run();
		PutAt(skater, -1, skater.transform.position.z);
		Play.Do("wait 10");
		PutAt(skater, 0, skater.transform.position.z);
		RideToCrash();
		Play.Do("wait 1.1");
		int best = Game.Instance.getTotalScore();
		Assert.Equal(Game.Instance.getDistance().ToString(), Play.Text("text_distance"));
		Assert.Equal(best.ToString("n0"), Play.Text("text_score"));
		Assert.Equal(best.ToString("n0"), Play.Text("text_bestscore"));

		// A shorter run after a restart still shows the best.
		Play.Restart();
		Play.ToRun();
		RideToCrash();
		Play.Do("wait 1.1");
		Assert.True(Game.Instance.getTotalScore() < best);
		Assert.Equal(Game.Instance.getTotalScore().ToString("n0"), Play.Text("text_score"));
		Assert.Equal(best.ToString("n0"), Play.Text("text_bestscore"));

		Play.Do("tap btn_sound");
		Assert.False(Configuration.Instance.getSound());
		Assert.True(Play.Shown("noSound"));
		Play.Do("tap btn_config", "wait 0.1");
		Assert.True(Play.Shown("btn_inputGestures"));
		Play.Do("tap btn_back");
		Assert.True(Play.Shown("btn_retry"));

		// Retry starts a new run after a second and a half.
		Play.Do("tap btn_retry", "wait 1.3");
		Assert.True(Play.Shown("btn_retry"));
		Play.Do("wait 0.3");
		Assert.False(Play.Shown("btn_retry"));
		Assert.True(Play.Shown("btn_pause"));
		Assert.InRange(Game.Instance.getDistance(), 0, 3);

		RideToCrash();
		Play.Do("wait 1.1", "tap btn_menu", "wait 0.1");
		Assert.Equal("SceneMainMenu", Play.Scene);
	}
}

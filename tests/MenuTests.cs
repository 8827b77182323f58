using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void SoundOffShowsNoSoundAndIsKeptAfterRestart()
	{
		Play.Start();
		Assert.False(Play.Shown("noSound"));
		Play.Do("tap btn_sound");
		Assert.True(Play.Shown("noSound"));
		Assert.Equal(0, Play.Get<AudioSource>("MusicManager").volume);
		Play.Restart();
		Assert.True(Play.Shown("noSound"));
		Assert.Equal(0, Play.Get<AudioSource>("MusicManager").volume);
		Play.Do("tap btn_sound");
		Assert.False(Play.Shown("noSound"));
		Assert.Equal(1, Play.Get<AudioSource>("MusicManager").volume);
	}

	[Fact]
	public void PlayOpensTheTutorialTheFirstTimeAndSkaterSelectionAfter()
	{
		Play.Start();
		Play.Do("tap btn_play", "wait 0.1");
		Assert.Equal("SceneTutorial", Play.Scene);
		Play.Restart();
		Play.Do("tap btn_play", "wait 0.1");
		Assert.Equal("SceneSkaterSelection", Play.Scene);
		// The Tutorial button opens it whenever asked.
		Play.Do("tap btn_back", "wait 0.1", "tap btn_tutorial", "wait 0.1");
		Assert.Equal("SceneTutorial", Play.Scene);
	}

	[Fact]
	public void RemoveAdsAnsweredUnpaidKeepsTheButtonAndGivesNothing()
	{
		Play.Start();
		Play.Do("tap btn_removeads", "wait 0.1");
		Assert.True(Play.Shown("btn_removeads"));
		Assert.False(Play.Store.FindTicket("removeads").IsBought());
		Play.Restart();
		Assert.True(Play.Shown("btn_removeads"));
	}

	[Fact]
	public void ExitIsConfirmedByTheActivityAndTheGameQuits()
	{
		Play.Start();
		Assert.False(Application.hasQuit);
		Play.Do("tap btn_exit");
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void OptionsInputModeAndSoundAreKeptAcrossRestart()
	{
		Play.Start();
		Play.Do("tap btn_options", "wait 0.1");
		Assert.False(Play.Shown("btn_play"));
		Assert.True(Play.Shown("ok_gestures"));
		Assert.False(Play.Shown("ok_buttons"));
		// Outside a run there is no Menu button.
		Assert.False(Play.Shown("btn_menu"));
		Play.Do("tap btn_inputButtons", "tap btn_sound");
		Assert.True(Play.Shown("ok_buttons"));
		Assert.False(Play.Shown("ok_gestures"));
		Assert.True(Play.Shown("noSound"));
		Play.Restart();
		Play.Do("tap btn_options", "wait 0.1");
		Assert.True(Play.Shown("ok_buttons"));
		Assert.True(Play.Shown("noSound"));
		Play.Do("tap btn_inputGestures");
		Assert.True(Play.Shown("ok_gestures"));
		Assert.False(Play.Shown("ok_buttons"));
		Assert.Equal(eInputMode.gestures, Configuration.Instance.getInputMode());
	}

	/// <summary>Starts a run from skater selection and lets the countdown end.</summary>
	static void Run()
	{
		Play.Start();
		Configuration.Instance.setTutorialShowed();
		Play.Do("tap btn_play", "wait 0.1", "tap btn_play", "wait 5");
		Assert.True(Play.Shown("btn_pause"));
	}

	[Fact]
	public void OptionsBackGoesToTheScreenItCameFrom()
	{
		// The main menu.
		Play.Start();
		Play.Do("tap btn_options", "wait 0.1", "tap btn_back", "wait 0.1");
		Assert.True(Play.Shown("btn_play") && Play.Shown("btn_exit"));
		Assert.False(Play.Shown("btn_inputButtons"));

		// Skater selection has no options button: its own unwired showOptions opens them.
		Configuration.Instance.setTutorialShowed();
		Play.Do("tap btn_play", "wait 0.1");
		Assert.Equal("SceneSkaterSelection", Play.Scene);
		typeof(GuiSkaterSelection).GetMethod("showOptions", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
			.Invoke(Object.FindObjectOfType<GuiSkaterSelection>(), null);
		Play.Do("wait 0.1");
		Assert.True(Play.Shown("btn_inputButtons"));
		Play.Do("key escape", "wait 0.1");
		Assert.True(Play.Shown("btn_next"));
		Assert.False(Play.Shown("btn_inputButtons"));

		// The paused run, paused by the HUD's button or the back key: it resumes.
		Run();
		foreach (string pause in new[] { "tap btn_pause", "key escape" })
		{
			Play.Do(pause, "wait 0.1");
			Assert.Equal(0, Time.timeScale);
			Assert.False(Play.Shown("btn_pause"));
			Assert.True(Play.Shown("btn_menu"));
			Play.Do("tap btn_back", "wait 0.1");
			Assert.Equal(1, Time.timeScale);
			Assert.True(Play.Shown("btn_pause"));
			Assert.False(Play.Shown("btn_inputButtons"));
		}

		// Game over.
		Play.Do("wait 15", "tap btn_config", "wait 0.1");
		Assert.True(Play.Shown("btn_inputButtons"));
		Assert.False(Play.Shown("btn_retry"));
		Play.Do("tap btn_back", "wait 0.1");
		Assert.True(Play.Shown("btn_retry"));
		Assert.False(Play.Shown("btn_inputButtons"));
	}

	[Fact]
	public void MenuFromAPausedRunGoesToTheMainMenuWithTheRunsCoinsSaved()
	{
		Run();
		Play.Store.GiveCoins(40);
		for (int i = 0; i < 3; i++) Game.Instance.addCoin();
		Play.Do("tap btn_pause", "wait 0.1");
		Assert.Equal(0, Time.timeScale);
		Play.Do("tap btn_menu", "wait 0.1");
		Assert.Equal("SceneMainMenu", Play.Scene);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Play.Shown("btn_play"));
		Assert.Equal(43, Play.Coins);
		Play.Restart();
		Assert.Equal(43, Play.Coins);
	}
}

/*
 * Drives the main menu with the host commands of Play and checks which objects are shown, the
 * active scene and the stored settings. Each test starts on a new save, while Play.Restart reopens
 * the same save, so whatever the previous session recorded carries over.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void SoundButtonShowsNoSoundAndSilencesTheMusic()
	{
		Play.Start();
		Assert.False(Play.Shown("noSound"));
		Play.Do("tap btn_sound");
		Assert.True(Play.Shown("noSound"));
		// The music source is silenced with volume 0, and tapping again puts it back to 1.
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
		// The restart shows that the first Play marked the tutorial as seen in the save.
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
		Assert.Contains("Billing: purchase of removeads not paid", Play.Log);
		Assert.True(Play.Shown("btn_removeads"));
		Assert.False(Play.Store.FindTicket("removeads").IsBought());
		// After the restart the button is still shown, because the unpaid answer recorded nothing.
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
	public void OptionsSwitchTheInputModeAndSoundAndBackReturnsToTheMenu()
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
		// The choice is held by Configuration, not only shown by the ok_ markers.
		Assert.Equal(eInputMode.buttons, Configuration.Instance.getInputMode());
		Play.Do("tap btn_inputGestures");
		Assert.True(Play.Shown("ok_gestures"));
		Assert.Equal(eInputMode.gestures, Configuration.Instance.getInputMode());
		Play.Do("tap btn_back", "wait 0.1");
		Assert.True(Play.Shown("btn_play") && Play.Shown("btn_exit"));
		Assert.False(Play.Shown("btn_inputButtons"));
	}

	[Fact]
	public void MenuFromAPausedRunSavesTheRunsCoinsAndTheTutorialThenStarts()
	{
		Play.Start();
		Play.ToRun();
		Play.Do("wait 5");
		Play.Store.GiveCoins(40);
		for (int i = 0; i < 3; i++) Game.Instance.addCoin();
		Play.Do("tap btn_pause", "wait 0.1");
		Assert.Equal(0, Time.timeScale);
		Play.Do("tap btn_menu", "wait 0.1");
		Assert.Equal("SceneMainMenu", Play.Scene);
		Assert.Equal(1, Time.timeScale);
		// The 40 store coins plus the 3 from the run give 43, so leaving through Menu adds the
		// run's coins.
		Assert.Equal(43, Play.Coins);
		Play.Do("tap btn_tutorial", "wait 3.5");
		Assert.Equal("SceneTutorial", Play.Scene);
		Assert.Equal(TutorialTests.Tilt, Play.Text("_text"));
	}
}

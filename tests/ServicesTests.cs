/*
 * Checks the services around the game: the inactivity reminder scheduled at start, the leaderboard
 * report from game over, the cross-promotion ad image download, background fades, and the back key
 * in the menu's bubble mode. Static state such as the scheduled notifications and the promotion
 * manager outlives a single test, so the tests clear it or put it back themselves.
 */
using System;
using System.IO;
using AlbeTix.IxviRo.CrossPromotion;
using com.bridadex.notifications;
using UnityEngine;
using Xunit;

public class ServicesTests
{
	[Fact]
	public void StartUpSchedulesTheInactivityReminderThreeDaysOut()
	{
		// The scheduled list is static and still holds entries from earlier tests, so it is
		// cleared before Start.
		NotificationsServiceWrapper.scheduled.Clear();
		Play.Start();
		Assert.True(NotificationsServiceWrapper.active);
		var (title, message, when) = NotificationsServiceWrapper.scheduled["inactivity"];
		Assert.Equal(Common.shareSubject, title);
		Assert.Equal("Get your skate and let those wheels roll!", message);
		// The reminder must fall within the minute before now plus three days.
		Assert.InRange(when, DateTime.Now.AddDays(3).AddMinutes(-1), DateTime.Now.AddDays(3));
		// Each start replaces it rather than adding another.
		Play.Restart();
		Assert.Single(NotificationsServiceWrapper.scheduled);
	}

	[Fact]
	public void EachFinalScoreIsReportedAndShownFromGameOver()
	{
		Play.Start();
		Play.ToRun();
		// Without steering, fifteen seconds is enough for the run to crash and reach game over, so
		// a final score is shown.
		Play.Do("wait 15");
		int first = Game.Instance.getTotalScore();
		Assert.True(first > 0);
		Assert.Equal(first.ToString("n0"), Play.Text("text_score"));
		Play.Do("tap btn_leaderboard");
		// The leaderboard report is the last line logged.
		Assert.Equal("Leaderboard " + Common.IDLeaderBoardScore + ": best score " + first, Play.Log[^1]);
	}

	static BackgroundController Background()
	{
		// A clear sprite with its collider off, so the fade tests can see FadeIn raise the alpha
		// and enable the collider.
		GameObject background = new GameObject("Background");
		background.AddComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
		background.AddComponent<BoxCollider>().enabled = false;
		return background.AddComponent<BackgroundController>();
	}

	static float Alpha(BackgroundController background) => background.GetComponent<SpriteRenderer>().color.a;

	[Fact]
	public void CrossPromotionAdDownloadsItsImageAndAnswersItsUrlWhenTouched()
	{
		Play.Start();
		string folder = Directory.CreateTempSubdirectory("promo").FullName;
		// A real 3 x 2 PNG.
		File.WriteAllBytes(Path.Combine(folder, "ad.png"), Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAIAAAASFvFNAAAAEElEQVR4nGP4z8AAQQxwFgBB0gX7h/C5SAAAAABJRU5ErkJggg=="));
		CrossPromotionAd ad = new CrossPromotionAd("market://details?id=other.game", new Uri(Path.Combine(folder, "ad.png")).AbsoluteUri);
		// This image file is never written, so its download has to fail.
		CrossPromotionAd missing = new CrossPromotionAd("market://details?id=missing", new Uri(Path.Combine(folder, "none.png")).AbsoluteUri);
		// Before its image is loaded the ad answers an empty URL.
		Assert.Equal("", ad.OnTouched());
		int called = 0;
		BackgroundController runner = Background();
		runner.StartCoroutine(ad.DownloadImage(() => called++));
		runner.StartCoroutine(missing.DownloadImage(() => called++));
		Play.Do("wait 0.1");
		// The callback runs for the failed download as well, so called reaches 2.
		Assert.Equal(2, called);
		Assert.True(ad.IsAvailable());
		Assert.Equal(3, ad.sprite.rect.width);
		Assert.Equal(2, ad.sprite.rect.height);
		Assert.Equal("market://details?id=other.game", ad.OnTouched());
		Assert.False(missing.IsAvailable());
		Assert.Null(missing.sprite);
		Assert.Equal("", missing.OnTouched());
	}

	[Fact]
	public void BackgroundFadesInAndOutOverFramesEvenWhenTimeIsStopped()
	{
		Play.Start();
		BackgroundController background = Background();
		background.FadeIn(1, 0.8f);
		Assert.True(background.isActive);
		Assert.True(background.GetComponent<BoxCollider>().enabled);
		Play.Do("wait 0.5");
		// The first argument acts as the fade time and the second as the target alpha: halfway
		// through 1 second, about 0.8 × 0.5 = 0.4.
		Assert.InRange(Alpha(background), 0.3f, 0.5f);
		Play.Do("wait 0.6");
		Assert.Equal(0.8f, Alpha(background), 3);
		// With time stopped the fade still advances, because it runs over frames.
		Time.timeScale = 0;
		background.FadeOut(0.5f);
		Assert.False(background.isActive);
		Play.Do("wait 0.2");
		Assert.InRange(Alpha(background), 0.3f, 0.6f);
		Play.Do("wait 0.4");
		Assert.Equal(0, Alpha(background), 3);
		// The engine world is shared between tests, so the time scale has to be put back.
		Time.timeScale = 1;
	}

	[Fact]
	public void MenuBackKeyOnlyLeavesBubbleModeAndFadesTheBackgroundOut()
	{
		Play.Start();
		BackgroundController background = Background();
		background.FadeIn(0.1f, 0.7f);
		Play.Do("key escape", "wait 0.1");
		// Outside bubble mode the key does nothing.
		Assert.Equal("SceneMainMenu", Play.Scene);
		Assert.True(Play.Shown("btn_play"));
		Assert.True(background.isActive);
		CrossPromotionManager promotion = CrossPromotionManager.GetInstance();
		try
		{
			// The manager instance outlives the test, so the finally block switches bubble mode
			// off even when an assertion fails.
			promotion.isInBubbleMode = true;
			Play.Do("key escape");
			Assert.False(promotion.isInBubbleMode);
			Assert.False(background.isActive);
			Assert.True(Play.Shown("btn_play"));
		}
		finally
		{
			promotion.isInBubbleMode = false;
		}
	}
}

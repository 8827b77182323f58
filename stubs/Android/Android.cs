// Stand-ins for the Android side of the game: the ad SDK's listener, the activity that stands for
// the ads and confirms exit (com.unity3d.player.UnityPlayer.currentActivity), and the phone's
// notification scheduler (com.bridadex.notifications.NotificationsServiceWrapper). The game
// reaches the last two through AndroidJavaClass by their Java names.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The ad SDK's callbacks, which the device sends back to the game's objects.</summary>
public interface IBXListener
{
	void onAdLoadClosed();
	void onAdWinClosed();
	void onAdLoseClosed();
	void onAdExitClosed();
	void onAdRewardedClosed();
	void onConsentResult(bool hasChanged, bool currentValue, bool restartApp);
}

namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static UnityPlayerActivity currentActivity { get; } = new UnityPlayerActivity();
	}

	/// <summary>Shows no ad; exit is confirmed at once.</summary>
	public class UnityPlayerActivity
	{
		public void UnityAd() { }

		public void UnityAd(string placement) { }

		public void UnityExit()
		{
			foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
				(behaviour as IBXListener)?.onAdExitClosed();
		}
	}
}

namespace com.bridadex.notifications
{
	/// <summary>The phone's scheduler: keeps notifications by id and prints what it schedules.</summary>
	public static class NotificationsServiceWrapper
	{
		public static bool active { get; private set; }
		public static readonly Dictionary<string, (string title, string message, DateTime when)> scheduled = new Dictionary<string, (string, string, DateTime)>();

		public static void setNotificationsServicesActive(bool value) => active = value;

		public static void updateNotification(string nameID, string title, string message, string tickerText, bool exactTime, long timeToShow, int priority, int repeats, long repeatTime, string iconName, string soundName, long[] vibrationPattern, int color)
		{
			DateTime when = DateTime.Now.AddMilliseconds(timeToShow);
			scheduled[nameID] = (title, message, when);
			Debug.Log("Notification " + nameID + " scheduled for " + when.ToString("yyyy-MM-dd HH:mm") + " (in " + TimeSpan.FromMilliseconds(timeToShow).TotalDays + " days): " + title + ": " + message);
		}

		public static void removeNotification(string nameID) => scheduled.Remove(nameID);
	}
}

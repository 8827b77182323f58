/*
 * Starts the game and host, steps at most 60 frames until the main menu is active while recording
 * the non-empty loading text, and checks that it runs 0 %, 50 %, 100 % before Play appears.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void SplashThenLoadingClimbsToFullThenTheMainMenu()
	{
		List<string> seen = new List<string>();
		Play.Start();
		Host.Start(Play.Save);
		TextMesh loading = null;
		for (int frame = 0; frame < 60 && Play.Scene != "SceneMainMenu"; frame++)
		{
			PlayerLoop.Frame();
			// Keeps the first shown "text" mesh, so the final check reads that same object.
			loading ??= Play.Shown("text") ? Play.Get<TextMesh>("text") : null;
			if (loading != null && loading.text != "") seen.Add(loading.text);
		}
		Assert.Equal("SceneMainMenu", Play.Scene);
		Assert.Equal("0 %", seen[0]);
		Assert.Contains("50 %", seen);
		// The last frame of the loading scene writes 100 % as it asks for the menu.
		Assert.Equal("100 %", loading.text);
		PlayerLoop.Frame();
		Assert.True(Play.Shown("btn_play"));
	}
}

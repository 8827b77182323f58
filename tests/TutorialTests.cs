using UnityEngine;
using Xunit;

public class TutorialTests
{
	const string Welcome = "欢迎来到教程!";
	public const string Tilt = "倾斜你的设备来控制你的滑板.";

	static string Said => Play.Text("_text");

	/// <summary>Waits for the step's text; it stays through time and a wrong gesture, and goes with the right one.</summary>
	static void Step(string text, string wrong, params string[] right)
	{
		for (int i = 0; i < 300 && Said != text; i++) Play.Do("wait 0.1");
		Assert.Equal(text, Said);
		Play.Do("wait 3", wrong, "wait 0.5");
		Assert.Equal(text, Said);
		Play.Do(right);
		Play.Do("wait 0.1");
		Assert.Equal("", Said);
	}

	[Fact]
	public void EachStepWaitsForItsGestureAndTheEndLeadsBackToTheMenu()
	{
		Play.Start();
		Play.Do("tap btn_play", "wait 0.5");
		Assert.Equal("SceneTutorial", Play.Scene);
		Assert.Equal(Welcome, Said);
		SkaterTutorial skater = Object.FindObjectOfType<SkaterTutorial>();

		Step(Tilt, "swipe up", "tilt 0.5", "wait 0.2", "tilt 0");
		Step("向上拖动以跳跃.", "swipe down", "swipe up");
		Step("向下拖动以蹲下.", "swipe up", "swipe down");
		// Jumped over the low bar and crouched under the high one.
		Play.Do("wait 2");
		Assert.False((bool)Play.Field(skater, "_colision"));
		Assert.True(skater.transform.position.z > GameObject.Find("ObstacleToDuck(Clone)").transform.position.z + 5);
		// The coins of the next step are counted.
		Play.Do("wait 4");
		Assert.NotEqual("0", Play.Text("_textCoins"));

		// Any touch goes on from the pause hint; then the direction buttons are shown for a while.
		Step("\n\n在暂停节目你可以改变\n控制方式.\n\n让我们现在尝试按钮控制器设置.", "key escape", "tap btn_pause");
		Assert.True(Play.Shown("btn_left"));
		CameraController camera = Play.Get<CameraController>("Main Camera");
		int view = camera._indiceCamara;
		Step("按这个按钮控制\n相机的设置.", "tap btn_pause", "tap btn_camara");
		Assert.Equal((view + 1) % 4, camera._indiceCamara);

		Play.Do("wait 3.1");
		Assert.Equal("你知道滑板的基本知识.\n 现在我们试着混合一下.", Said);
		Play.Do("wait 25");
		Assert.Equal("教程完成!\n你现在可以玩了.", Said);
		Play.Do("wait 5.1");
		Assert.Equal("SceneMainMenu", Play.Scene);
		Assert.True(Play.Shown("btn_play"));
	}
}

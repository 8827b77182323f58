using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one world per process: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the example host and drives it with the host's commands.</summary>
public static class Play
{
	public static readonly List<string> Log = new List<string>();
	public static string Save { get; private set; }

	/// <summary>Starts the game on a new save folder, or on the given one, and runs it to the main menu.</summary>
	public static void Start(string save = null, bool reset = false)
	{
		Save = save ?? Directory.CreateTempSubdirectory("skater").FullName;
		Log.Clear();
		Debug.logHandler = Log.Add;
		Random.InitState(7);
		Host.Start(Save, reset);
		Host.Do("wait 2");
		Assert.Equal("SceneMainMenu", Scene);
	}

	/// <summary>The app closed and opened again on the same save.</summary>
	public static void Restart(bool reset = false) => Start(Save, reset);

	/// <summary>From the main menu, the tutorial marked seen, Play opens skater selection.</summary>
	public static void ToSkaterSelection()
	{
		Configuration.Instance.setTutorialShowed();
		Do("tap btn_play", "wait 0.3");
		Assert.Equal("SceneSkaterSelection", Scene);
	}

	/// <summary>From the main menu through skater selection into a run.</summary>
	public static void ToRun()
	{
		ToSkaterSelection();
		Do("tap btn_play", "wait 0.1");
		Assert.Equal("SceneIngame", Scene);
	}

	public static void Do(params string[] commands)
	{
		foreach (string command in commands) Assert.Equal("", Host.Do(command));
	}

	public static string Scene => SceneManager.GetActiveScene().name;
	public static bool Shown(string name) => GameObject.Find(name) != null;
	public static string Text(string name) => GameObject.Find(name).GetComponent<TextMesh>().text;
	public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

	public static object Field(object target, string name)
	{
		for (System.Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null) return f.GetValue(target);
		}
		throw new System.MissingFieldException(name);
	}

	public static Market.Store Store => Market.Store.Instance;
	public static float Coins => Store.FindCoin().Stock;
}

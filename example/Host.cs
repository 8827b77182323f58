// The example host: starts the game on the engine stand-in and turns typed commands, one a line,
// into frames, touches, tilt and keys. See README for the commands and the settings.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
	static readonly Vector2 Center = new Vector2(Screen.width / 2, Screen.height / 2);

	public static void Main(string[] args)
	{
		string save = Setting(args, "--save") ?? "save";
		// --fresh deletes the save folder and everything in it before the start. Start then
		// creates the folder again, empty.
		if (args.Contains("--fresh") && Directory.Exists(save)) Directory.Delete(save, true);
		string last = null;
		int repeats = 0;
		// A run of identical log lines is printed once, with its count.
		Action flush = () =>
		{
			if (repeats > 1) Console.WriteLine("  (" + repeats + " times)");
			repeats = 0;
		};
		Debug.logHandler = line =>
		{
			// A line equal to the last one is only counted. For example, A, A, A prints A once,
			// then "(3 times)" when the run is flushed.
			if (line == last && repeats > 0) { repeats++; return; }
			flush();
			Console.WriteLine(line);
			last = line;
			repeats = 1;
		};
		Start(save, args.Contains("--reset"));
		string command;
		while (!Application.hasQuit && (command = Console.ReadLine()) != null)
		{
			if (command.Trim().Length == 0 || command.StartsWith("#")) continue;
			flush();
			// Clearing last makes the first log line after the echo print even if it matches the
			// line before the command.
			last = null;
			Console.WriteLine("> " + command);
			string answer = Do(command);
			if (answer.Length > 0) Console.WriteLine(answer);
		}
		flush();
		if (Application.hasQuit) Console.WriteLine("The game quit.");
	}

	static string Setting(string[] args, string name)
	{
		int i = Array.IndexOf(args, name);
		// The value is the word that follows the name: "--save dir" gives dir. A name that is
		// absent, or is the last word, gives null.
		return i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
	}

	/// <summary>Starts the game from the splash scene with the save folder given.</summary>
	public static void Start(string saveFolder, bool resetGame = false)
	{
		PlayerLoop.Reset();
		Directory.CreateDirectory(saveFolder);
		Application.persistentDataPath = saveFolder;
		Scenes.Register(resetGame);
		SceneManager.LoadScene(0);
		PlayerLoop.Frame();
	}

	/// <summary>Runs one command and returns what it has to say.</summary>
	public static string Do(string command)
	{
		string[] words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// InvariantCulture makes "0.5" parse the same on any machine locale.
		float Number(int i) => float.Parse(words[i], System.Globalization.CultureInfo.InvariantCulture);
		switch (words[0])
		{
			case "tap":
			case "hold":
				GameObject target = GameObject.Find(words[1]);
				Camera camera = Camera.allCameras.FirstOrDefault(c => c.name == "Gui Camera");
				// Tap needs the named object, the GUI camera and a BoxCollider on the object;
				// without all three nothing is touched.
				if (target == null || camera == null || target.GetComponent<BoxCollider>() == null) return "no " + words[1] + " on screen";
				Vector2 at = camera.WorldToScreenPoint(target.transform.position + target.GetComponent<BoxCollider>().center);
				Touch(at, TouchPhase.Began);
				// hold adds round(seconds / frameTime) stationary frames between press and
				// release. For example, 0.5 s at a 0.02 s frame time gives 25; tap adds none.
				for (int i = words[0] == "hold" ? (int)Math.Round(Number(2) / PlayerLoop.frameTime) : 0; i > 0; i--) Touch(at, TouchPhase.Stationary);
				Touch(at, TouchPhase.Ended);
				PlayerLoop.Frame();
				break;
			case "swipe":
				// Any word but "up" swipes down. The finger moves 100 pixels from the screen
				// centre.
				Vector2 end = new Vector2(Center.x, Center.y + (words[1] == "up" ? 100 : -100));
				Touch(Center, TouchPhase.Began);
				Touch(end, TouchPhase.Moved);
				Touch(end, TouchPhase.Ended);
				PlayerLoop.Frame();
				break;
			case "tilt":
				Input.acceleration = new Vector3(Number(1), 0, 0);
				break;
			case "key":
				// The word after key is not read: this always presses Escape, then runs two
				// frames.
				Input.PressKey(KeyCode.Escape);
				PlayerLoop.Frame();
				PlayerLoop.Frame();
				break;
			case "wait":
				PlayerLoop.Run(Number(1));
				break;
			case "show":
				return Show();
			default:
				return "commands: tap NAME, hold NAME SECONDS, swipe up|down, tilt X, key escape, wait SECONDS, show";
		}
		return "";
	}

	static void Touch(Vector2 position, TouchPhase phase)
	{
		// Each call replaces the touches with this single one and runs a frame of its own, so each
		// phase is seen in a separate frame.
		Input.touches = new[] { new Touch { position = position, phase = phase } };
		PlayerLoop.Frame();
	}

	/// <summary>The scene, the buttons the GUI camera sees and the text of every label.</summary>
	public static string Show()
	{
		Camera camera = Camera.allCameras.FirstOrDefault(c => c.name == "Gui Camera");
		// Only enabled colliders within 9 units in x of the GUI camera count as buttons, which
		// leaves out the street's objects. With no GUI camera, no buttons are listed.
		var seen = UnityEngine.Object.FindObjectsOfType<BoxCollider>()
			.Where(b => b.enabled && camera != null && Math.Abs(b.transform.position.x - camera.transform.position.x) < 9)
			.Select(b => b.name);
		var labels = UnityEngine.Object.FindObjectsOfType<TextMesh>().Select(t => "  " + t.name + ": " + t.text.Replace("\n", " "));
		return "scene " + SceneManager.GetActiveScene().name + "\n  buttons: " + string.Join(" ", seen) + "\n" + string.Join("\n", labels);
	}
}

// Stand-in for the Unity engine's platform services: Debug, Application, PlayerPrefs (kept in a
// file under the persistent data path), the Android bridge and the Social leaderboard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>Where the log goes; standard output unless the host sets another.</summary>
		public static Action<string> logHandler = Console.WriteLine;
		/// <summary>
		/// Always true here; Unity gives true only in the editor or a development build.
		/// </summary>
		public static bool isDebugBuild => true;
		public static void Log(object message) => logHandler(message?.ToString() ?? "Null");
		public static void LogError(object message) => logHandler("Error: " + message);
	}

	public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }

	public static class Application
	{
		public static string persistentDataPath { get; set; } = ".";
		/// <summary>
		/// Fixed to Android here, whatever the host runs on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool hasQuit { get; internal set; }
		/// <summary>
		/// Only sets the flag that makes PlayerLoop.Frame do nothing; nothing shuts down, unlike
		/// Unity's Quit.
		/// </summary>
		public static void Quit() => hasQuit = true;
	}

	public static class PlayerPrefs
	{
		internal static string s_path;
		static Dictionary<string, int> s_values = new Dictionary<string, int>();

		static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

		static Dictionary<string, int> Values()
		{
			if (s_path != FilePath)
			{
				s_path = FilePath;
				s_values = File.Exists(s_path)
					? File.ReadAllLines(s_path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
					: new Dictionary<string, int>();
			}
			return s_values;
		}

		static void Write()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, s_values.Select(p => p.Key + "=" + p.Value));
		}

		public static int GetInt(string key, int defaultValue) => Values().TryGetValue(key, out int v) ? v : defaultValue;
		/// <summary>
		/// Each SetInt writes the file at once here; Unity writes on Save or on quit.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			Values()[key] = value;
			Write();
		}
		public static void DeleteAll()
		{
			Values().Clear();
			Write();
		}
	}

	/// <summary>Reaches the Android stand-ins by Java class name: a C# class with that full name.</summary>
	public class AndroidJavaObject : IDisposable
	{
		internal readonly object _target;
		internal readonly Type _type;

		internal AndroidJavaObject(object target, Type type) { _target = target; _type = type; }

		static object InvokeByName(Type type, object target, string methodName, object[] args)
		{
			BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
			MethodInfo method = type.GetMethods(flags).First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
			return method.Invoke(target, args);
		}

		public void Call(string methodName, params object[] args) => InvokeByName(_type, _target, methodName, args);
		public void CallStatic(string methodName, params object[] args) => InvokeByName(_type, null, methodName, args);

		public T GetStatic<T>(string fieldName)
		{
			object value = _type.GetProperty(fieldName)?.GetValue(null) ?? _type.GetField(fieldName)?.GetValue(null);
			if (typeof(T) == typeof(AndroidJavaObject) && value != null) value = new AndroidJavaObject(value, value.GetType());
			return (T)value;
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(null, FindClass(className)) { }

		static Type FindClass(string className)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().ToList())
				foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
					Assembly.Load(reference);
			return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null);
		}
	}

	/// <summary>The leaderboard service: keeps the best score of each board in memory and prints a board when shown.</summary>
	public static class Social
	{
		internal static readonly Dictionary<string, long> s_best = new Dictionary<string, long>();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!s_best.TryGetValue(board, out long best) || score > best) s_best[board] = score;
			callback?.Invoke(true);
		}

		public static void ShowLeaderboardUI()
		{
			foreach (var pair in s_best) Debug.Log("Leaderboard " + pair.Key + ": best score " + pair.Value);
		}
	}
}

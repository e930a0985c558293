// Stand-in for the game engine's services: time, input, camera, logging, saved prefs, resources and the application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine;

public static class Time
{
	/// <summary>
	/// A fixed step of a thirtieth of a second, where Unity measures each frame.
	/// </summary>
	public static float deltaTime => 1f / 30;
	public static float time { get; internal set; }
	public static float realtimeSinceStartup => time;
}

public enum KeyCode
{
	Space,
	UpArrow
}

public static class Input
{
	public static Vector3 mousePosition;
	public static bool MouseDown;
	public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();

	public static bool GetKeyDown(KeyCode key) => KeysDown.Contains(key);
	public static bool GetMouseButtonDown(int button) => button == 0 && MouseDown;
}

public class Camera
{
	public static readonly Camera main = new Camera();

	public Vector3 ScreenToWorldPoint(Vector3 position) => position;
}

public static class Debug
{
	public static bool isDebugBuild => true;

	public static void Log(object message)
	{
		Console.WriteLine(message);
	}
}

public static class PlayerPrefs
{
	const string FILE = "PlayerPrefs.txt";
	static Dictionary<string, int> _values;

	static Dictionary<string, int> Values => _values ??= File.Exists(FILE)
		? File.ReadAllLines(FILE).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
		: new Dictionary<string, int>();

	public static bool HasKey(string key) => Values.ContainsKey(key);
	public static int GetInt(string key) => Values.TryGetValue(key, out var v) ? v : 0;

	public static void SetInt(string key, int value)
	{
		Values[key] = value;
		File.WriteAllLines(FILE, Values.Select(p => p.Key + "=" + p.Value));
	}

	public static void DeleteAll()
	{
		Values.Clear();
		File.Delete(FILE);
	}
}

public static class Resources
{
	/// <summary>
	/// Any path gives a fresh inactive object with the requested component, never null as Unity
	/// gives for a missing asset.
	/// </summary>
	public static T Load<T>(string path) where T : Object
	{
		var template = new GameObject(path) { _active = false };
		Player.Objects.Remove(template);
		return typeof(T) == typeof(GameObject) ? (T)(Object)template : (T)(Object)template.AddComponent(typeof(T));
	}
}

public static class Application
{
	public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

	public static void OpenURL(string url)
	{
		Console.WriteLine("open " + url);
	}
}

public class WWW
{
	public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
}

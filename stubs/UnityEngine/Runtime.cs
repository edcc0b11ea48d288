// Stand-in for Unity's runtime services: time, input (the host presses for one frame), screen,
// camera, application, device info, PlayerPrefs (kept in memory, written to a file by Save),
// logging and Resources (assets the host registered under a path).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float time;
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow,
	}

	public static class Input
	{
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static HashSet<string> buttons = new HashSet<string>();
		static HashSet<int> mouse = new HashSet<int>();

		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
		public static bool GetMouseButtonDown(int button) { return mouse.Contains(button); }

		/// <summary>Host entries: the press lasts for the next frame.</summary>
		public static void PressKey(KeyCode key) { keys.Add(key); }
		public static void PressButton(string buttonName) { buttons.Add(buttonName); }
		public static void PressMouse(int button) { mouse.Add(button); }

		internal static void EndFrame()
		{
			keys.Clear();
			buttons.Clear();
			mouse.Clear();
		}
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public static class Screen
	{
		public static int width = 1080;
		public static int height = 1920;
		public static bool autorotateToLandscapeLeft;
		public static bool autorotateToLandscapeRight;
		public static bool autorotateToPortrait = true;
		public static bool autorotateToPortraitUpsideDown;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
	}

	public enum TransparencySortMode { Default, Perspective, Orthographic }

	/// <summary>An orthographic camera looking at the origin.</summary>
	public class Camera : Behaviour
	{
		public TransparencySortMode transparencySortMode;
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				return Host.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>())
					.FirstOrDefault(c => c != null && c.enabled);
			}
		}

		float PixelsPerUnit { get { return Screen.height / (2f * orthographicSize); } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) * PixelsPerUnit + Screen.width / 2f, (p.y - c.y) * PixelsPerUnit + Screen.height / 2f, p.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - Screen.width / 2f) / PixelsPerUnit + c.x, (p.y - Screen.height / 2f) / PixelsPerUnit + c.y, p.z + c.z);
		}
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public static class Application
	{
		public static string loadedLevelName = "";
		public static bool isEditor = false;
		public static int targetFrameRate = -1;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

		public static string dataPath
		{
			get { return Path.Combine(Environment.CurrentDirectory, "Data"); }
		}

		/// <summary>Unloads the scene (all but the objects kept with DontDestroyOnLoad); the host builds the new one.</summary>
		public static void LoadLevel(string name)
		{
			Host.Unload();
			loadedLevelName = name;
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return "device-" + Environment.MachineName.ToLowerInvariant(); }
		}
	}

	/// <summary>
	/// Values kept in memory by type; Save writes them to FilePath, which the next run reads back.
	/// A key read with another type than it was written with gives the default.
	/// </summary>
	public static class PlayerPrefs
	{
		public static string FilePath = Path.Combine(Environment.CurrentDirectory, "PlayerPrefs.prefs");
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values
		{
			get
			{
				if(values == null) Reload();
				return values;
			}
		}

		/// <summary>Host entry: forgets what is in memory and reads FilePath again.</summary>
		public static void Reload()
		{
			values = new Dictionary<string, object>();
			if(!File.Exists(FilePath)) return;
			foreach(string line in File.ReadAllLines(FilePath))
			{
				string[] parts = line.Split('\t');
				if(parts.Length != 3) continue;
				string key = Uri.UnescapeDataString(parts[1]);
				string raw = Uri.UnescapeDataString(parts[2]);
				var inv = System.Globalization.CultureInfo.InvariantCulture;
				if(parts[0] == "i") values[key] = int.Parse(raw, inv);
				else if(parts[0] == "f") values[key] = float.Parse(raw, inv);
				else values[key] = raw;
			}
		}

		public static void Save()
		{
			var inv = System.Globalization.CultureInfo.InvariantCulture;
			File.WriteAllLines(FilePath, Values.Select(p =>
				(p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(p.Key) + "\t" +
				Uri.EscapeDataString(Convert.ToString(p.Value, inv))));
		}

		static T Get<T>(string key, T defaultValue)
		{
			return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
	}

	public static class Debug
	{
		/// <summary>Where log lines go; the console unless the host points it elsewhere.</summary>
		public static Action<string> Output = Console.WriteLine;

		public static void Log(object message) { Output("" + message); }
		public static void LogWarning(object message) { Output("Warning: " + message); }
		public static void LogError(object message) { Output("Error: " + message); }
		public static void LogException(Exception exception) { Output("Exception: " + exception); }
	}

	public static class Resources
	{
		static List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();

		/// <summary>Host entry: makes an asset loadable under a path. A GameObject becomes a prefab.</summary>
		public static void Register(string path, Object asset)
		{
			if(asset is GameObject go) Host.MakeAsset(go);
			assets.Add(new KeyValuePair<string, Object>(path, asset));
		}

		internal static void Clear()
		{
			assets.Clear();
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type type)
		{
			return assets.Where(a => a.Key == path && type.IsInstanceOfType(a.Value)).Select(a => a.Value).FirstOrDefault();
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		/// <summary>Every asset of the type at the path or in the folder below it, in the order registered.</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			return assets.Where(a => (a.Key == path || a.Key.StartsWith(path + "/")) && a.Value is T).Select(a => (T)a.Value).ToArray();
		}
	}

	public static class GUI
	{
		public static string TextArea(Rect position, string text)
		{
			return text;
		}
	}
}

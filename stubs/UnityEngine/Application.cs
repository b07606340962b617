// Stand-in for UnityEngine (engine, not rebuilt): Application (scenes by name, paths, quit flag), Time, Debug to stdout,
// Screen, SystemInfo, Input (no input device), PlayerPrefs kept in a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Application
	{
		class Load { public string name; public bool additive; public AsyncOperation op; }
		static readonly Dictionary<string, Type> s_scenes = new Dictionary<string, Type>();
		static readonly List<Load> s_loads = new List<Load>();

		// Scene data is not written: the host names each scene's root component type.
		public static void RegisterScene(string name, Type rootComponent) { s_scenes[name] = rootComponent; }
		// Set by Quit; the host reads it.
		public static bool QuitRequested { get; private set; }

		public static string loadedLevelName { get; private set; }
		public static bool isLoadingLevel { get { return s_loads.Count > 0; } }
		public static void LoadLevel(string name) { Queue(name, false); }
		public static void LoadLevelAdditive(string name) { Queue(name, true); }
		public static AsyncOperation LoadLevelAsync(string name) { return Queue(name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Queue(name, true); }

		static AsyncOperation Queue(string name, bool additive)
		{
			Load l = new Load { name = name, additive = additive, op = new AsyncOperation() };
			s_loads.Add(l);
			return l.op;
		}

		internal static void ProcessLoads()
		{
			Load[] loads = s_loads.ToArray();
			s_loads.Clear();
			foreach (Load l in loads)
			{
				if (!l.additive)
				{
					foreach (GameObject r in PlayerLoop.Roots) if (!r.m_dontDestroy) PlayerLoop.DestroyNow(r);
					Time.s_levelStart = Time.time;
				}
				if (!l.additive || loadedLevelName == null) loadedLevelName = l.name;
				Debug.Log("[Application] loading scene " + l.name + (l.additive ? " (additive)" : ""));
				GameObject root = new GameObject(l.name);
				root.m_placeholder = true;
				// Built inactive, then woken root first: the root's Awake runs before those of its filled children.
				root.SetActive(false);
				Type t;
				if (s_scenes.TryGetValue(l.name, out t)) root.AddComponent(t);
				else Debug.LogWarning("[Application] no root component registered for scene " + l.name);
				root.SetActive(true);
				l.op.m_done = true;
			}
		}

		public static void Quit() { QuitRequested = true; }
		public static void OpenURL(string url) { Debug.Log("[Application] OpenURL " + url); }
		/// <summary>
		/// These are fixed answers where Unity reports the running player: platform is always
		/// LinuxPlayer, isEditor and isMobilePlatform are false, version is "1.0", language is
		/// English and the network is reachable by local area network.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return false; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; }
		public static string version { get { return "1.0"; } }
		public static string unityVersion { get { return "4.6.0"; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		/// <summary>
		/// This is taken from UNITY_PERSISTENT_DATA, else a PersistentData folder in the working
		/// directory, and the folder is created on every read; Unity instead gives a
		/// per-application folder chosen by the platform.
		/// </summary>
		public static string persistentDataPath { get { return Dir(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA") ?? Path.Combine(Environment.CurrentDirectory, "PersistentData")); } }
		public static string temporaryCachePath { get { return Dir(Path.Combine(persistentDataPath, "Cache")); } }
		public static string dataPath { get { return Path.Combine(Environment.CurrentDirectory, "001_SOLTANIA"); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
		static string Dir(string d) { Directory.CreateDirectory(d); return d; }
	}

	public static class Time
	{
		internal static float s_levelStart;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// This is not smoothed as in Unity; it is just the last deltaTime.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get { return time - s_levelStart; } }

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			// Time moves only by the dt the host passes in, so realtimeSinceStartup is that sum
			// rather than wall-clock time as in Unity. With dt 0.02 and timeScale 0.5, deltaTime
			// is 0.01, unscaledDeltaTime is 0.02 and time grows by 0.01.
			realtimeSinceStartup += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("[Warning] ", message); }
		public static void LogWarning(object message, Object context) { Write("[Warning] ", message); }
		public static void LogError(object message) { Write("[Error] ", message); }
		public static void LogError(object message, Object context) { Write("[Error] ", message); }
		public static void LogException(Exception exception) { Write("[Exception] ", exception); }
		public static void LogException(Exception exception, Object context) { Write("[Exception] ", exception); }
		/// <summary>
		/// DrawLine and Break do nothing here; in Unity they draw in the Scene view and pause the
		/// editor.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void Break() { }
		static void Write(string prefix, object message) { Console.WriteLine(prefix + (message == null ? "Null" : message.ToString())); }
	}

	public static class StackTraceUtility
	{
		public static string ExtractStackTrace() { return Environment.StackTrace; }
	}

	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
		public static float dpi { get { return 160f; } }
		public static int sleepTimeout { get; set; }
		public static bool fullScreen { get; set; }
		/// <summary>
		/// This does nothing, so width and height stay 640 by 960, whereas Unity changes the
		/// resolution.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in player"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		/// <summary>
		/// The identifier is built from the machine name, so every run on one machine shares it.
		/// systemMemorySize below is a fixed 2048 rather than the device's memory.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return "standin-" + Environment.MachineName; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static int systemMemorySize { get { return 2048; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
	}

	// There is no input device; the host may set mousePosition.
	public static class Input
	{
		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }
		public static bool multiTouchEnabled { get; set; }
		public static bool anyKeyDown { get { return false; } }
		public static string inputString { get { return ""; } }
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static float GetAxis(string axisName) { return 0f; }
	}

	// Kept in a file (env PLAYERPREFS_FILE, default ./playerprefs.txt): one "type<TAB>key<TAB>value" line per key, saved on each change.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_prefs;

		static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(Environment.CurrentDirectory, "playerprefs.txt"); } }

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (s_prefs != null) return s_prefs;
				s_prefs = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return s_prefs;
				foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
				{
					string[] p = line.Split('\t');
					if (p.Length != 3) continue;
					string v = Unescape(p[2]);
					s_prefs[Unescape(p[1])] = p[0] == "i" ? (object)int.Parse(v) : p[0] == "f" ? (object)float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : v;
				}
				return s_prefs;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		public static void Save()
		{
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Prefs)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float ? ((float)kv.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString();
				b.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			Directory.CreateDirectory(dir);
			File.WriteAllText(FilePath, b.ToString(), new UTF8Encoding(false));
		}

		static void Set(string key, object value) { Prefs[key] = value; Save(); }
		static T Get<T>(string key, T defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
		public static void DeleteAll() { Prefs.Clear(); Save(); }
	}
}

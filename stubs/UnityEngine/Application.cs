// Stand-in for the Unity engine (UnityEngine): Application, PlayerPrefs, SystemInfo, Screen, QualitySettings, RenderSettings, Cursor, TouchScreenKeyboard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public enum RuntimePlatform {
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5, WindowsEditor = 7,
		IPhonePlayer = 8, XBOX360 = 10, PS3 = 9, Android = 11, NaCl = 12, LinuxPlayer = 13, FlashPlayer = 15, MetroPlayerX86 = 18, MetroPlayerX64 = 19, MetroPlayerARM = 20,
		WP8Player = 21, BB10Player = 22, TizenPlayer = 23, PSP2 = 24, PS4 = 25, PSM = 26, XboxOne = 27
	}

	public class AsyncOperation : YieldInstruction {
		public bool isDone { get { return true; } }
		public float progress { get { return 1; } }
	}

	public static class Application {
		public static int targetFrameRate = -1;
		public static int loadedLevel;
		public static string loadedLevelName { get { return "scene" + loadedLevel; } }
		public static bool runInBackground;
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return false; } }
		public static bool isLoadingLevel { get { return Scene.loadPending; } }
		public static string version { get { return "1.0"; } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string persistentDataPath {
			get {
				string d = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(d)) d = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "dungeon");
				Directory.CreateDirectory(d);
				return d;
			}
		}
		internal static void reset() { targetFrameRate = -1; loadedLevel = 0; }
		public static void LoadLevel(int i) { Scene.loadPending = true; }
		public static void LoadLevel(string name) { Scene.loadPending = true; }
		public static AsyncOperation LoadLevelAsync(int i) { LoadLevel(i); return new AsyncOperation(); }
		public static AsyncOperation LoadLevelAsync(string name) { LoadLevel(name); return new AsyncOperation(); }
		public static void Quit() { Host.QuitRequested = true; }
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class PlayerPrefs {
		static Dictionary<string, KeyValuePair<char, string>> prefs = new Dictionary<string, KeyValuePair<char, string>>();
		static string file;
		static bool loaded;
		internal static void load() {
			prefs.Clear();
			file = Path.Combine(Application.persistentDataPath, "prefs.json");
			loaded = true;
			if (!File.Exists(file)) return;
			foreach (string[] e in JsonSerializer.Deserialize<List<string[]>>(File.ReadAllText(file)))
				prefs[e[1]] = new KeyValuePair<char, string>(e[0][0], e[2]);
		}
		static void ensure() { if (!loaded) load(); }
		public static void Save() {
			ensure();
			List<string[]> l = new List<string[]>();
			foreach (KeyValuePair<string, KeyValuePair<char, string>> p in prefs) l.Add(new[] { p.Value.Key.ToString(), p.Key, p.Value.Value });
			File.WriteAllText(file, JsonSerializer.Serialize(l));
		}
		static void set(string k, char t, string v) { ensure(); prefs[k] = new KeyValuePair<char, string>(t, v); Save(); }
		static string get(string k, char t) { ensure(); return prefs.TryGetValue(k, out KeyValuePair<char, string> v) && v.Key == t ? v.Value : null; }
		public static void SetInt(string k, int v) { set(k, 'i', v.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetFloat(string k, float v) { set(k, 'f', v.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string k, string v) { set(k, 's', v); }
		public static int GetInt(string k) { return GetInt(k, 0); }
		public static int GetInt(string k, int d) { string v = get(k, 'i'); return v == null ? d : int.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
		public static float GetFloat(string k) { return GetFloat(k, 0); }
		public static float GetFloat(string k, float d) { string v = get(k, 'f'); return v == null ? d : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
		public static string GetString(string k) { return GetString(k, ""); }
		public static string GetString(string k, string d) { return get(k, 's') ?? d; }
		public static bool HasKey(string k) { ensure(); return prefs.ContainsKey(k); }
		public static void DeleteKey(string k) { ensure(); if (prefs.Remove(k)) Save(); }
		public static void DeleteAll() { ensure(); prefs.Clear(); Save(); }
	}

	public static class SystemInfo {
		public static string deviceUniqueIdentifier {
			get {
				string f = Path.Combine(Application.persistentDataPath, "device_id");
				if (!File.Exists(f)) File.WriteAllText(f, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(f).Trim();
			}
		}
		public static string deviceModel { get { return "PC"; } }
		public static string operatingSystem { get { return "Linux"; } }
		public static int systemMemorySize { get { return 4096; } }
		public static int graphicsMemorySize { get { return 1024; } }
		public static bool supportsImageEffects { get { return true; } }
		public static bool supportsRenderTextures { get { return true; } }
	}

	[Serializable]
	public struct Resolution {
		public int width, height, refreshRate;
		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	public static class Screen {
		static int w, h;
		public static bool fullScreen, showCursor, lockCursor;
		public static int sleepTimeout;
		public static int width { get { return w; } }
		public static int height { get { return h; } }
		public static float dpi { get { return 96; } }
		public static Resolution currentResolution { get { return new Resolution { width = w, height = h, refreshRate = 60 }; } }
		public static Resolution[] resolutions {
			get {
				return new[] {
					new Resolution { width = 1024, height = 768, refreshRate = 60 }, new Resolution { width = 1280, height = 720, refreshRate = 60 },
					new Resolution { width = 1600, height = 900, refreshRate = 60 }, new Resolution { width = 1920, height = 1080, refreshRate = 60 } };
			}
		}
		internal static void reset() { w = 1280; h = 720; fullScreen = false; showCursor = true; lockCursor = false; }
		static Screen() { reset(); }
		public static void SetResolution(int width, int height, bool full) { w = width; h = height; fullScreen = full; }
		public static void SetResolution(int width, int height, bool full, int refreshRate) { SetResolution(width, height, full); }
	}

	public enum CursorMode { Auto, ForceSoftware }
	public static class Cursor {
		public static void SetCursor(Texture2D t, Vector2 hotspot, CursorMode mode) { }
	}

	public static class QualitySettings {
		static int level = 3;
		public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
		public static int vSyncCount = 1, antiAliasing, pixelLightCount = 4;
		public static float shadowDistance = 50;
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int i) { level = Mathf.Clamp(i, 0, 5); }
		public static void SetQualityLevel(int i, bool applyExpensiveChanges) { SetQualityLevel(i); }
	}

	public enum FogMode { Linear = 1, Exponential, ExponentialSquared }
	public static class RenderSettings {
		public static bool fog;
		public static Color fogColor, ambientLight;
		public static float fogDensity, fogStartDistance, fogEndDistance = 300;
		public static FogMode fogMode = FogMode.ExponentialSquared;
		public static Material skybox;
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }
	public class TouchScreenKeyboard {
		public string text = "";
		public bool active, done, wasCanceled;
		public static bool hideInput;
		public static TouchScreenKeyboard Open(string text) { return new TouchScreenKeyboard { text = text, active = true }; }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType t) { return Open(text); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType t, bool autocorrection) { return Open(text); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType t, bool autocorrection, bool multiline) { return Open(text); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType t, bool autocorrection, bool multiline, bool secure) { return Open(text); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType t, bool autocorrection, bool multiline, bool secure, bool alert) { return Open(text); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType t, bool autocorrection, bool multiline, bool secure, bool alert, string placeholder) { return Open(text); }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } public RequireComponent(Type a, Type b) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string m) { } }
}

// Stand-in for the Unity engine (UnityEngine): Application, PlayerPrefs, SystemInfo, Screen, QualitySettings, RenderSettings, TouchScreenKeyboard, attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public class AsyncOperation : YieldInstruction { }

	public static class Application {
		public static int targetFrameRate = -1;
		/// <summary>
		/// This is always LinuxPlayer, whatever machine runs it, unlike Unity, which reports the
		/// actual player platform.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		/// <summary>
		/// The path comes from GAME_DATA_DIR, or else a dungeon folder under the user's
		/// .local/share, and the folder is created on every read. Unity instead builds the path
		/// from the company and product names.
		/// </summary>
		public static string persistentDataPath {
			get {
				string d = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(d)) d = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "dungeon");
				Directory.CreateDirectory(d);
				return d;
			}
		}
		// Only scene 0 exists: any level is rebuilt by Host.SceneBuilder at the end of the frame.
		public static void LoadLevel(int i) { Scene.loadPending = true; }
		public static void LoadLevel(string name) { Scene.loadPending = true; }
		public static void Quit() { Host.QuitRequested = true; }
	}

	// Kept in one file, written through on every change. A value is typed: GetInt of a string key gives the default.
	public static class PlayerPrefs {
		static readonly Dictionary<string, string[]> prefs = new Dictionary<string, string[]>();
		static string file;
		internal static void load() {
			prefs.Clear();
			file = Path.Combine(Application.persistentDataPath, "prefs.json");
			if (!File.Exists(file)) return;
			foreach (string[] e in JsonSerializer.Deserialize<List<string[]>>(File.ReadAllText(file))) prefs[e[1]] = new[] { e[0], e[2] };
		}
		static void ensure() { if (file == null) load(); }
		public static void Save() {
			ensure();
			List<string[]> l = new List<string[]>();
			foreach (KeyValuePair<string, string[]> p in prefs) l.Add(new[] { p.Value[0], p.Key, p.Value[1] });
			File.WriteAllText(file, JsonSerializer.Serialize(l));
		}
		static void set(string k, string t, string v) { ensure(); prefs[k] = new[] { t, v }; Save(); }
		static string get(string k, string t) { ensure(); return prefs.TryGetValue(k, out string[] v) && v[0] == t ? v[1] : null; }
		public static void SetInt(string k, int v) { set(k, "int", v.ToString(CultureInfo.InvariantCulture)); }
		public static void SetString(string k, string v) { set(k, "string", v); }
		public static int GetInt(string k) { return GetInt(k, 0); }
		public static int GetInt(string k, int d) { string v = get(k, "int"); return v == null ? d : int.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string k) { return GetString(k, ""); }
		public static string GetString(string k, string d) { return get(k, "string") ?? d; }
		public static bool HasKey(string k) { ensure(); return prefs.ContainsKey(k); }
		public static void DeleteKey(string k) { ensure(); if (prefs.Remove(k)) Save(); }
		public static void DeleteAll() { ensure(); prefs.Clear(); Save(); }
	}

	public static class SystemInfo {
		// Made once and kept in its own file, so PlayerPrefs.DeleteAll keeps it.
		public static string deviceUniqueIdentifier {
			get {
				string f = Path.Combine(Application.persistentDataPath, "device_id");
				if (!File.Exists(f)) File.WriteAllText(f, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(f).Trim();
			}
		}
	}

	public struct Resolution {
		public int width, height, refreshRate;
	}

	public static class Screen {
		static int w = 1280, h = 720;
		public static bool fullScreen, showCursor = true, lockCursor;
		public static int width { get { return w; } }
		public static int height { get { return h; } }
		public static Resolution currentResolution { get { return new Resolution { width = w, height = h, refreshRate = 60 }; } }
		public static Resolution[] resolutions {
			get {
				return new[] {
					new Resolution { width = 1024, height = 768, refreshRate = 60 }, new Resolution { width = 1280, height = 720, refreshRate = 60 },
					new Resolution { width = 1600, height = 900, refreshRate = 60 }, new Resolution { width = 1920, height = 1080, refreshRate = 60 } };
			}
		}
		internal static void reset() { w = 1280; h = 720; fullScreen = false; showCursor = true; lockCursor = false; }
		/// <summary>
		/// Only stores the size and full-screen flag, and no window changes, unlike Unity. The
		/// refresh-rate overload drops its argument.
		/// </summary>
		public static void SetResolution(int width, int height, bool full) { w = width; h = height; fullScreen = full; }
		public static void SetResolution(int width, int height, bool full, int refreshRate) { SetResolution(width, height, full); }
	}

	public static class QualitySettings {
		static int level = 3;
		public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
		public static int vSyncCount = 1;
		public static float shadowDistance = 50;
		internal static void reset() { level = 3; vSyncCount = 1; shadowDistance = 50; }
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int i) { level = Mathf.Clamp(i, 0, names.Length - 1); }
	}

	public static class RenderSettings {
		public static bool fog;
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1);
		public static float fogStartDistance, fogEndDistance = 300;
		internal static void reset() { fog = false; ambientLight = new Color(0.2f, 0.2f, 0.2f, 1); fogStartDistance = 0; fogEndDistance = 300; }
	}

	public enum TouchScreenKeyboardType { Default }
	public class TouchScreenKeyboard {
		public string text = "";
		public bool active, done;
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType t, bool autocorrection) { return new TouchScreenKeyboard { text = text, active = true }; }
	}

	/// <summary>
	/// The bounds are dropped, where Unity's RangeAttribute keeps them as min and max.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}

// Stand-in for the Unity engine (UnityEngine): Debug (one line per message on standard output).
using System;

namespace UnityEngine {
	public static class Debug {
		public static bool isDebugBuild { get { return false; } }
		static void line(string s) { Console.Out.WriteLine(s.Replace("\r", "").Replace('\n', ' ')); Console.Out.Flush(); }
		public static void Log(object m) { line(m == null ? "Null" : m.ToString()); }
		public static void Log(object m, Object context) { Log(m); }
		public static void LogWarning(object m) { line("Warning: " + m); }
		public static void LogWarning(object m, Object context) { LogWarning(m); }
		public static void LogError(object m) { line("Error: " + m); }
		public static void LogError(object m, Object context) { LogError(m); }
		public static void LogException(Exception e) { line(e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Trim().Split('\n')[0].Trim()); }
		public static void LogException(Exception e, Object context) { LogException(e); }
		public static void DrawRay(Vector3 s, Vector3 d) { }
		public static void DrawRay(Vector3 s, Vector3 d, Color c) { }
		public static void DrawRay(Vector3 s, Vector3 d, Color c, float t) { }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c, float t) { }
		public static void Break() { }
	}
}

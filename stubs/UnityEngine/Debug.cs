// Stand-in for the Unity engine (UnityEngine): Debug (one line per message on standard output).
using System;

namespace UnityEngine {
	public static class Debug {
		static void line(string s) { Console.Out.WriteLine(s.Replace("\r", "").Replace('\n', ' ')); Console.Out.Flush(); }
		public static void Log(object m) { line(m == null ? "Null" : m.ToString()); }
		public static void LogWarning(object m) { line("Warning: " + m); }
		public static void LogError(object m) { line("Error: " + m); }
		public static void LogException(Exception e) { line(e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Trim().Split('\n')[0].Trim()); }
		public static void DrawRay(Vector3 s, Vector3 d, Color c) { }
	}
}

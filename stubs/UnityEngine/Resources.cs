// Stand-in for the Unity engine (UnityEngine): Resources (shipped text files, blank placeholders for missing art), TextAsset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public class TextAsset : Object {
		internal string content;
		public string text { get { return content; } }
	}

	public static class Resources {
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		internal static void reset() { cache.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type) {
			string key = path + "|" + type.Name;
			if (cache.TryGetValue(key, out Object o)) return o;
			o = text(path);
			// A missing asset gives a blank object of the asked type here, where Unity returns
			// null; text assets, components and abstract types still give null.
			if (o == null || !type.IsInstanceOfType(o)) o = blank(path, type);
			cache[key] = o;
			return o;
		}
		static TextAsset text(string path) {
			string b = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			foreach (string ext in new[] { ".json", ".txt", ".bytes" })
				if (File.Exists(b + ext)) {
					return new TextAsset { name = Path.GetFileName(path), content = File.ReadAllText(b + ext) };
				}
			return null;
		}
		static Object blank(string path, Type type) {
			string n = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(Object) || type == typeof(GameObject)) {
				GameObject g = new GameObject(n, false);
				g.placeholder = true;
				return g;
			}
			if (type == typeof(TextAsset) || !typeof(Object).IsAssignableFrom(type) || type.IsAbstract || typeof(Component).IsAssignableFrom(type)) return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = n;
			return o;
		}
		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static Object[] LoadAll(string path, Type type) {
			List<Object> l = new List<Object>();
			string d = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (Directory.Exists(d))
				foreach (string f in Directory.GetFiles(d)) {
					string p = path + "/" + Path.GetFileNameWithoutExtension(f);
					TextAsset t = text(p);
					if (t != null && type.IsInstanceOfType(t)) l.Add(Load(p, type));
				}
			return l.ToArray();
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}

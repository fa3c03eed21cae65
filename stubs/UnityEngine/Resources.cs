// Stand-in for the Unity engine: Resources (text files from the output's Resources folder, prefabs, blank art).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// LoadAll always gives SheetSize blank objects, whatever is at the path, while Unity gives
	/// only the assets it finds there.
	/// </summary>
	public static class Resources
	{
		// LoadAll of a sprite sheet gives this many blank sprites
		const int SheetSize = 1024;
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object[]> sheets = new Dictionary<string, Object[]>();
		internal static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type type)
		{
			string name = Path.GetFileName(path);
			bool prefab = type == typeof(GameObject) || type == typeof(Object) && (name.EndsWith("Prefab") || path.Contains("Prefab/"));
			string key = (prefab ? "GameObject" : type.Name) + ":" + path;
			Object o;
			if (loaded.TryGetValue(key, out o)) return o;
			if (prefab)
			{
				if (!name.EndsWith("Prefab") && !path.Contains("Prefab/")) return null;
				GameObject go = new GameObject(name, false);
				loaded[key] = go;	// before its scripts, which may ask for it again
				string file = TextFile(path);
				Scene.MakePrefab(go, file == null ? null : File.ReadAllLines(file));
				return go;
			}
			// Any type other than a prefab or text gets a blank object and never null, while Unity
			// gives null when no asset is at the path.
			if (type == typeof(TextAsset) || type == typeof(Object) && TextFile(path) != null)
			{
				string file = TextFile(path);
				if (file == null) return null;
				o = new TextAsset { name = name, bytes = File.ReadAllBytes(file) };
			}
			else
				o = Blank(type == typeof(Object) ? typeof(AudioClip) : type, name);	// the only art loaded untyped is sound
			loaded[key] = o;
			return o;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string name = Path.GetFileName(path);
			Object[] all;
			if (!sheets.TryGetValue(typeof(T).Name + ":" + path, out all))
				sheets[typeof(T).Name + ":" + path] = all = Enumerable.Range(0, SheetSize).Select(i => Blank(typeof(T), name + "_" + i)).ToArray();
			return all.Cast<T>().ToArray();
		}

		internal static void Forget() { loaded.Clear(); sheets.Clear(); }

		static string TextFile(string path)
		{
			string dir = Path.Combine(Folder, Path.GetDirectoryName(path));
			if (!Directory.Exists(dir)) return null;
			return Directory.GetFiles(dir, Path.GetFileName(path) + ".*").Where(f => !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault();
		}

		internal static Object Blank(Type type, string name)
		{
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(100, 100) { name = name };
			if (type == typeof(TextAsset)) return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
	}
}

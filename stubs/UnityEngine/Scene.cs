// Stand-in for the Unity engine: the scene's objects and the frame loop (messages, coroutines, Destroy, LoadLevel, prefabs, Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Scene
	{
		internal static int created;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<WWW> requests = new List<WWW>();
		static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		internal static string levelToLoad;

		internal static void Clear()
		{
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			objects.Clear(); coroutines.Clear(); requests.Clear(); doomed.Clear();
			levelToLoad = null;
		}

		// one frame: requests made before it finish, Start, Update, coroutines, then Destroy and LoadLevel
		internal static void Frame()
		{
			foreach (WWW w in requests.ToArray())
				if (w.startFrame < Time.frameCount) { w.Finish(); requests.Remove(w); }
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy) all.AddRange(go.components.OfType<MonoBehaviour>());
			foreach (MonoBehaviour mb in all)
				if (Live(mb) && !mb.started)
				{
					mb.started = true;
					object r = Message(mb, "Start");
					if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r);
				}
			foreach (MonoBehaviour mb in all) if (Live(mb) && mb.started) Message(mb, "Update");
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (Object.Dead(c.owner) || !c.owner.gameObject.activeInHierarchy) c.done = true;
				else if (Ready(c)) Step(c);
			}
			coroutines.RemoveAll(c => c.done);

			foreach (var d in doomed.ToArray())
				if (d.Value <= Time.time) { doomed.Remove(d); DestroyNow(d.Key); }
			objects.RemoveAll(o => o.destroyed);
			if (levelToLoad != null) LoadLevel();
		}

		static bool Live(MonoBehaviour mb) { return !Object.Dead(mb) && mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy; }

		static void LoadLevel()
		{
			string name = levelToLoad;
			levelToLoad = null;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keep) DestroyNow(go);
			objects.RemoveAll(o => o.destroyed);
			Application.loadedLevelName = name;
			// The level is built as one object holding the component named after the level plus
			// "Controller", while Unity loads the scene's own file.
			Type controller = FindType(name + "Controller");
			if (controller != null) Load(name, controller);
			else Debug.LogError("Level '" + name + "' has no " + name + "Controller");
		}

		// a scene's object: its components are all there before their Awake
		internal static GameObject Load(string name, params Type[] components)
		{
			GameObject go = new GameObject(name) { activeFlag = false };
			foreach (Type t in components) go.AddComponent(t);
			go.SetActive(true);
			return go;
		}

		// messages
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod);
			return methods[key] = m;
		}
		static object Message(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			return m == null || m.GetParameters().Length != 0 ? null : Call(mb, m, null);
		}
		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return null;
		}

		internal static void Awake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.awoken) return;
			mb.awoken = true;
			Message(mb, "Awake");
		}
		internal static void WakeUp(GameObject go)
		{
			if (!go.inScene || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) Awake(c);
			foreach (Transform t in go.transform.children.ToArray()) WakeUp(t.gameObject);
		}

		// coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}
		static void Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				c.done = true;
				return;
			}
			c.wait = c.routine.Current;
			c.frame = Time.frameCount;
			if (c.wait is IEnumerator) c.wait = StartCoroutine(c.owner, (IEnumerator)c.wait);
		}
		static bool Ready(Coroutine c)
		{
			if (c.wait is WWW) return ((WWW)c.wait).isDone;
			if (c.wait is Coroutine) return ((Coroutine)c.wait).done;
			// Any other yielded value, a WaitForSeconds too, resumes on the next frame, while
			// Unity waits the given seconds.
			return c.frame < Time.frameCount;
		}
		internal static void StopCoroutinesBelow(GameObject go)
		{
			foreach (Coroutine c in coroutines) if (!Object.Dead(c.owner) && c.owner.transform.IsChildOf(go.transform)) c.done = true;
		}

		// destroying
		internal static void QueueDestroy(Object o, float time) { doomed.Add(new KeyValuePair<Object, float>(o, time)); }
		internal static void DestroyNow(Object o)
		{
			if (Object.Dead(o)) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (Transform t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				go.transform.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				go.destroyed = true;
				return;
			}
			Component comp = o as Component;
			if (comp is Transform) return;
			if (comp is MonoBehaviour && ((MonoBehaviour)comp).awoken) Message((MonoBehaviour)comp, "OnDestroy");
			o.destroyed = true;
			if (comp != null) comp.gameObject.components.Remove(comp);
		}

		// the build's own classes by name
		static Dictionary<string, Type> types;
		static int assemblyCount;
		internal static Type FindType(string name)
		{
			Assembly[] all = AppDomain.CurrentDomain.GetAssemblies();
			if (types == null || all.Length != assemblyCount)
			{
				assemblyCount = all.Length;
				types = new Dictionary<string, Type>();
				// the game's classes before the engine's own
				foreach (Assembly a in all.OrderBy(a => a == typeof(Object).Assembly))
				{
					if (a.IsDynamic || a.FullName.StartsWith("System") || a.FullName.StartsWith("Microsoft")) continue;
					Type[] ts;
					try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types.Where(t => t != null).ToArray(); }
					foreach (Type t in ts)
						if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !types.ContainsKey(t.Name)) types[t.Name] = t;
				}
			}
			Type found;
			return types.TryGetValue(name, out found) ? found : null;
		}

		// prefabs: a prefab's own file under Resources names its scripts, one class a line; without one, "XPrefab" holds X where the build has it.
		// Its tag is the name of the first script's topmost class below MonoBehaviour.
		internal static void MakePrefab(GameObject go, string[] scripts)
		{
			if (scripts == null) scripts = new[] { go.name.EndsWith("Prefab") ? go.name.Substring(0, go.name.Length - "Prefab".Length) : go.name };
			foreach (Type type in scripts.Where(l => l.Trim() != "").Select(l => FindType(l.Trim())).Where(t => t != null))
			{
				// The tag comes from the script's class, while in Unity it is set on the prefab in
				// the editor.
				if (go.tag == "Untagged")
					for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
						if (t.BaseType == typeof(MonoBehaviour)) go.tag = t.Name;
				go.AddComponent(type);
			}
		}
		internal static void FillPrefabFields(Component c)
		{
			// Empty public GameObject fields ending in "Prefab" are filled by name from Resources,
			// while Unity only fills fields assigned in the inspector.
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (f.FieldType == typeof(GameObject) && f.Name.EndsWith("Prefab") && f.Name.Length > 6 && f.GetValue(c) == null)
					f.SetValue(c, Resources.Load("Prefab/" + f.Name));
		}

		// an engine component that a prefab's script asks for is there, blank
		static readonly Type[] onDemand = { typeof(SpriteRenderer), typeof(AudioSource), typeof(Camera), typeof(ParticleSystem), typeof(Animation) };
		/// <summary>
		/// GetComponent for these types adds a blank component, while Unity returns null when there
		/// is none.
		/// </summary>
		internal static Component OnDemand(GameObject go, Type type)
		{
			Type t = type == typeof(Renderer) ? typeof(SpriteRenderer) : type;
			if (!onDemand.Contains(t) || go.destroyed) return null;
			Component c = go.AddComponent(t);
			// a prefab's sprite is its art: blank, named after the prefab
			if (c is SpriteRenderer && go.name.EndsWith("Prefab(Clone)"))
				((SpriteRenderer)c).sprite = new Sprite { name = go.name.Substring(0, go.name.Length - "(Clone)".Length) };
			return c;
		}

		internal static void Collect<T>(GameObject go, bool includeInactive, List<T> list) where T : Component
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			list.AddRange(go.components.OfType<T>().Where(c => !c.destroyed));
			foreach (Transform t in go.transform.children.ToArray()) Collect(t.gameObject, includeInactive, list);
		}

		// Instantiate: the hierarchy, engine components' state and the scripts' public fields
		internal static Object Clone(Object original, Action<Transform> place)
		{
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (src == null)
			{
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> from = new List<Component>();
			GameObject go = CopyTree(src, null, map, from);
			go.name = src.name + "(Clone)";
			foreach (Component c in from) CopyFields(c, (Component)map[c], map);
			if (place != null) place(go.transform);
			WakeUp(go);
			return map[original];
		}
		static GameObject CopyTree(GameObject s, Transform parent, Dictionary<Object, Object> map, List<Component> from)
		{
			GameObject g = new GameObject(s.name, true) { tag = s.tag, layer = s.layer, activeFlag = s.activeFlag };
			map[s] = g;
			map[s.transform] = g.transform;
			g.transform.localPosition = s.transform.localPosition;
			g.transform.localRotation = s.transform.localRotation;
			g.transform.localScale = s.transform.localScale;
			if (parent != null) { g.transform.parentT = parent; parent.children.Add(g.transform); }
			foreach (Component c in s.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.components.Add(n);
				map[c] = n;
				from.Add(c);
			}
			foreach (Transform t in s.transform.children) CopyTree(t.gameObject, g.transform, map, from);
			return g;
		}
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
					if (!f.IsPublic && t.Namespace != "UnityEngine") continue;
					object v = f.GetValue(src);
					Type ft = f.FieldType;
					if (v is Object) f.SetValue(dst, map.ContainsKey((Object)v) ? map[(Object)v] : v);
					else if (v is Array)
					{
						Array a = (Array)((Array)v).Clone();
						for (int i = 0; a.Rank == 1 && i < a.Length; i++)
							if (a.GetValue(i) is Object && map.ContainsKey((Object)a.GetValue(i))) a.SetValue(map[(Object)a.GetValue(i)], i);
						f.SetValue(dst, a);
					}
					else if (ft.IsValueType || ft == typeof(string)) f.SetValue(dst, v);
				}
		}
	}
}

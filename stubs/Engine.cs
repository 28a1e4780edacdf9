// Stand-in for the Unity engine's player loop, written for this project's scripts: the host
// (example/, tests/) registers scenes, builds their objects and calls Step() once a frame of
// 1/30 s. Scripts get their messages by name, as Unity sends them, public or not.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float Frame = 1f / 30f;
		public static float time;
		public static int frameCount;
		public static bool quitRequested;
		/// <summary>What scripts threw, as Unity's console would show it; the frame goes on.</summary>
		public static readonly List<string> Errors = new List<string>();

		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Timer> timers = new List<Timer>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int building;
		static object pendingLevel;
		internal static int loadedLevel = -1;
		internal static string loadedLevelName = "";

		class Routine { public MonoBehaviour owner; public IEnumerator body; public float due; public int dueFrame; }
		class Timer { public MonoBehaviour owner; public string method; public float due, repeat; }

		internal static void Register(GameObject go) { scene.Add(go); }
		/// <summary>The live objects of the loaded scenes, templates left out.</summary>
		public static IEnumerable<GameObject> Scene() { return scene.Where(g => !g.destroyed && !g.prefab); }
		static IEnumerable<MonoBehaviour> Scripts()
		{
			return Scene().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		/// <summary>Host-side: forgets every object, routine and timer (a new run, as in a test).</summary>
		public static void Reset()
		{
			scene.Clear(); scenes.Clear(); routines.Clear(); timers.Clear(); doomed.Clear(); Errors.Clear();
			pendingLevel = null; loadedLevel = -1; loadedLevelName = ""; quitRequested = false;
			time = 0; frameCount = 0; Time.timeScale = 1; Physics.contacts.Clear();
			// Random gets the seed 7 on every reset, so runs repeat. Unity seeds its generator
			// differently at each launch.
			Input.Clear(); GUI.Clear(); Random.InitState(7);
		}

		/// <summary>Host-side: adds a scene to the build list; its index is its place in the list.</summary>
		public static void RegisterScene(string name, Action builder) { scenes.Add(new KeyValuePair<string, Action>(name, builder)); }

		/// <summary>Host-side: runs a builder; its objects wake once it is done.</summary>
		public static void Build(Action builder)
		{
			building++;
			try { builder(); }
			finally { building--; }
			foreach (GameObject go in Scene().Where(g => g.transform.parent == null).ToList()) Activate(go);
		}

		/// <summary>Host-side: takes a built object out of the scene to serve as a template.</summary>
		public static GameObject Prefab(GameObject go)
		{
			go.prefab = true;
			foreach (Transform child in go.transform.children) Prefab(child.gameObject);
			return go;
		}

		internal static void RequestLoad(object level) { pendingLevel = level; }

		static void LoadNow(object level)
		{
			int index = level is string n ? scenes.FindIndex(s => s.Key == n) : (int)level;
			if (index < 0 || index >= scenes.Count) { Debug.LogError("Level " + level + " is not in the build list"); return; }
			foreach (GameObject go in Scene().ToList())
				if (!go.transform.root.gameObject.persistent) Kill(go);
			scene.RemoveAll(g => g.prefab);
			loadedLevel = index;
			loadedLevelName = scenes[index].Key;
			Build(scenes[index].Value);
		}

		/// <summary>Awake and OnEnable for what has become active, as soon as no builder runs.</summary>
		internal static void Activate(GameObject root)
		{
			if (building > 0 || root.prefab || root.destroyed) return;
			foreach (MonoBehaviour mb in root.components.OfType<MonoBehaviour>().ToList())
			{
				bool on = root.activeInHierarchy && !mb.destroyed;
				if (on && !mb.enabledState)
				{
					mb.enabledState = true;
					if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null, false); }
					Call(mb, "OnEnable", null, false);
				}
				else if (!on && mb.enabledState)
				{
					mb.enabledState = false;
					Call(mb, "OnDisable", null, false);
				}
			}
			foreach (Transform child in root.transform.children.ToList()) Activate(child.gameObject);
		}

		/// <summary>Copies a hierarchy; references into it are pointed at the copies.</summary>
		internal static GameObject Clone(GameObject original)
		{
			var map = new Dictionary<object, object>();
			GameObject copy = CloneTree(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map.ToList())
				if (pair.Key is Component c && !(c is Transform))
					for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if ((f.Attributes & FieldAttributes.NotSerialized) == 0) f.SetValue(pair.Value, Remap(f.GetValue(c), map));
			return copy;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, activeSelf = src.activeSelf };
			go.transform.SetParent(parent, false);
			go.transform.localPos = src.transform.localPos;
			go.transform.localRot = src.transform.localRot;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.components.Where(c => !(c is Transform)))
			{
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value is Object o && map.TryGetValue(o, out object copy)) return copy;
			if (value is Array a)
			{
				var b = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
				return b;
			}
			if (value is IDictionary d) return Activator.CreateInstance(value.GetType(), d);
			return value;
		}

		internal static void QueueDestroy(Object obj, float t) { doomed.Add(new KeyValuePair<Object, float>(obj, time + t)); }

		static void Kill(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList()) Kill(child.gameObject);
				foreach (Component c in go.components) c.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				scene.Remove(go);
			}
			else if (obj is Component c) c.gameObject.components.Remove(c);
			obj.destroyed = true;
		}

		static MethodInfo Find(Type type, string name, bool withArgument)
		{
			string key = type.FullName + ":" + name + withArgument;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var named = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).ToList();
				found = named.FirstOrDefault(m => m.GetParameters().Length == (withArgument ? 1 : 0)) ?? named.FirstOrDefault();
			}
			return methods[key] = found;
		}

		/// <summary>Calls a script's method by name; false when it has none. What it throws is logged.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object argument, bool withArgument)
		{
			MethodInfo m = Find(mb.GetType(), name, withArgument);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { Convert(argument, ps[0].ParameterType) };
			try
			{
				object result = m.Invoke(mb, args);
				if (result is IEnumerator routine) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e) { Fail(mb.GetType().Name + "." + name, e.InnerException); }
			return true;
		}

		static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value) || !type.IsPrimitive) return value;
			return System.Convert.ChangeType(value, type);
		}

		static void Fail(string where, Exception e)
		{
			string line = e.GetType().Name + ": " + e.Message + " in " + where;
			Errors.Add(line + "\n" + e.StackTrace);
			Console.WriteLine("error: " + line);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Routine { owner = owner, body = body };
			if (Advance(r)) routines.Add(r);
		}

		static bool Advance(Routine r)
		{
			try
			{
				if (!r.body.MoveNext()) return false;
			}
			catch (Exception e) { Fail(r.owner.GetType().Name + " coroutine", e); return false; }
			r.due = r.body.Current is WaitForSeconds w ? time + w.seconds : time;
			r.dueFrame = frameCount + 1;
			return true;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			timers.Add(new Timer { owner = owner, method = method, due = time + delay, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			timers.RemoveAll(t => t.owner == (Object)owner && t.method == method);
		}

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.gameObject.activeInHierarchy && !mb.gameObject.prefab; }

		static void Each(string message)
		{
			// What is activated during a phase gets its message from the next frame on.
			foreach (MonoBehaviour mb in Scripts().Where(Live).ToList())
			{
				if (!Live(mb)) continue;
				if (!mb.started) { mb.started = true; Call(mb, "Start", null, false); }
				if (message != null && Live(mb)) Call(mb, message, null, false);
			}
		}

		/// <summary>One frame of the player loop.</summary>
		public static void Step()
		{
			if (pendingLevel != null) { object level = pendingLevel; pendingLevel = null; LoadNow(level); }
			Time.deltaTime = Frame * Time.timeScale;
			time += Time.deltaTime;
			Each(null);
			if (Time.timeScale > 0)
			{
				// FixedUpdate and the physics step run exactly once per 1/30 s frame. Unity runs
				// them zero or more times a frame at its own fixed timestep.
				Each("FixedUpdate");
				Physics.Step(Time.deltaTime);
			}
			Each("Update");
			foreach (Timer t in timers.ToList())
			{
				if (t.owner.destroyed) { timers.Remove(t); continue; }
				if (time + 1e-4f < t.due || !Live(t.owner)) continue;
				t.due += Math.Max(t.repeat, Frame);
				Call(t.owner, t.method, null, false);
			}
			foreach (Routine r in routines.ToList())
			{
				if (!Live(r.owner)) { routines.Remove(r); continue; }
				if (frameCount < r.dueFrame || time + 1e-4f < r.due) continue;
				if (!Advance(r)) routines.Remove(r);
			}
			foreach (Animator a in Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Animator>()).ToList())
			{
				a.stateTime += Time.deltaTime;
				if (a.controller != null)
					try { a.controller(a); } catch (Exception e) { Fail("animator of " + a.name, e); }
				foreach (MonoBehaviour mb in a.gameObject.components.OfType<MonoBehaviour>().ToList())
					if (Live(mb)) Call(mb, "OnAnimatorIK", null, false);
			}
			Each("LateUpdate");
			GUI.Clear();
			// OnGUI runs once a frame here, while Unity calls it once per GUI event, including
			// separate layout and repaint passes.
			Each("OnGUI");
			foreach (KeyValuePair<Object, float> d in doomed.ToList())
				if (time + 1e-4f >= d.Value) { doomed.Remove(d); Kill(d.Key); }
			frameCount++;
		}
	}
}

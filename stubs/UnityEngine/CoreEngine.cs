// Stand-in for the Unity 4 player loop (UnityEngine, internal): component lifecycle, messages by name, the frame,
// Invoke, coroutines, Instantiate with prefab reference remapping, deferred Destroy and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();

		internal static MethodInfo Find(Type type, string method, bool hasArg)
		{
			var key = (type, method, hasArg);
			if (cache.TryGetValue(key, out MethodInfo found)) return found;
			const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo fallback = null;
				foreach (MethodInfo m in t.GetMethods(flags))
				{
					if (m.Name != method || m.IsGenericMethod) continue;
					int n = m.GetParameters().Length;
					if (n == (hasArg ? 1 : 0)) { found = m; break; }
					if (n <= 1 && fallback == null) fallback = m;
				}
				found = found ?? fallback;
			}
			cache[key] = found;
			return found;
		}

		// Calls the named method on one component, with or without the argument as the method takes it.
		public static bool Send(Component c, string method, object arg, bool hasArg)
		{
			MethodInfo m = Find(c.GetType(), method, hasArg);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { hasArg ? arg : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			Call(c, m, args);
			return true;
		}

		internal static object Call(Component c, MethodInfo m, object[] args)
		{
			try { return m.Invoke(c, args); }
			catch (TargetInvocationException e) { Engine.ReportException(e.InnerException ?? e); return null; }
		}
	}

	internal static class Engine
	{
		public static List<GameObject> Objects = new List<GameObject>();
		public static int frameCount;
		public static readonly List<string> Errors = new List<string>();

		static int building;
		static readonly List<Component> deferred = new List<Component>();
		static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		static int pendingLevel = -1;
		static string pendingLevelName;
		static bool levelRequested;

		class Invocation { public MonoBehaviour owner; public string method; public float at; }
		static List<Invocation> invokes = new List<Invocation>();

		class Routine { public MonoBehaviour owner; public IEnumerator routine; public object wait; }
		static List<Routine> routines = new List<Routine>();

		public static void ReportException(Exception e)
		{
			Errors.Add(e.ToString());
			Console.Error.WriteLine("Exception: " + e);
		}

		// ---- building: Awake and OnEnable wait until the whole batch of objects is made, as in a loaded scene ----
		public static void BeginBuild() { building++; }
		public static void EndBuild()
		{
			if (--building > 0) return;
			Component[] batch = deferred.ToArray();
			deferred.Clear();
			foreach (Component c in batch) Wake(c);
		}
		public static void Build(Action make)
		{
			BeginBuild();
			try { make(); } finally { EndBuild(); }
		}

		public static void ComponentAdded(Component c)
		{
			if (building > 0) deferred.Add(c);
			else Wake(c);
		}

		static void Wake(Component c)
		{
			if (c.destroyed || c.awoken || !c.gameObject.activeInHierarchy) return;
			c.awoken = true;
			Messages.Send(c, "Awake", null, false);
			if (!(c is Behaviour b) || b.m_enabled) Messages.Send(c, "OnEnable", null, false);
		}

		public static void ActivationChanged(GameObject go, bool nowActive)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed) continue;
				if (nowActive)
				{
					if (building > 0 && deferred.Contains(c)) continue;
					if (!c.awoken) { Wake(c); continue; }
					if (!(c is Behaviour b) || b.m_enabled) Messages.Send(c, "OnEnable", null, false);
				}
				else
				{
					if (c.awoken && (!(c is Behaviour b) || b.m_enabled)) Messages.Send(c, "OnDisable", null, false);
					if (c is MonoBehaviour mb) StopCoroutines(mb);
				}
			}
		}

		public static void EnabledChanged(Behaviour b)
		{
			if (!b.gameObject.activeInHierarchy || b.destroyed) return;
			if (!b.awoken) { if (building == 0) Wake(b); return; }
			Messages.Send(b, b.m_enabled ? "OnEnable" : "OnDisable", null, false);
			// Disabling a MonoBehaviour drops its coroutines here, while in Unity they keep
			// running until the GameObject is deactivated or the component is destroyed.
			if (!b.m_enabled && b is MonoBehaviour mb) StopCoroutines(mb);
		}

		public static List<GameObject> Subtree(GameObject root)
		{
			var list = new List<GameObject>();
			var stack = new Stack<Transform>();
			stack.Push(root.transform);
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				list.Add(t.gameObject);
				for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
			}
			return list;
		}

		public static void MakePrefab(GameObject root)
		{
			root.isPrefab = true;
			root.transform.parent = null;
			foreach (GameObject go in Subtree(root))
			{
				Objects.Remove(go);
				deferred.RemoveAll(c => c.gameObject == go);
			}
		}

		// ---- Instantiate ----
		public static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component from, Component to)>();
			BeginBuild();
			try
			{
				foreach (GameObject g in Subtree(src))
				{
					var copy = new GameObject(g == src ? g.name + "(Clone)" : g.name);
					copy.tag = g.tag; copy.layer = g.layer;
					map[g] = copy;
					map[g.transform] = copy.transform;
					Transform from = g.transform, to = copy.transform;
					if (g != src) to.SetParent((Transform)map[from.parent], false);
					to.m_localPosition = from.m_localPosition; to.m_localRotation = from.m_localRotation; to.m_localScale = from.m_localScale;
					if (g == src)
					{
						to.position = position ?? from.position;
						to.rotation = rotation ?? from.rotation;
					}
					if (!g.activeSelf) copy.SetActive(false);
					foreach (Component c in g.components)
					{
						if (c is Transform || c.destroyed) continue;
						Component made = copy.AddComponent(c.GetType());
						map[c] = made;
						pairs.Add((c, made));
					}
				}
				foreach (var (from, to) in pairs) CopyFields(from, to, map);
			}
			finally { EndBuild(); }
			return map[original];
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static FieldInfo[] CopiedFields(Type type)
		{
			if (fieldCache.TryGetValue(type, out FieldInfo[] fields)) return fields;
			var list = new List<FieldInfo>();
			// Copies every instance field that is neither readonly nor [NonSerialized], private
			// ones included, whereas Unity's Instantiate copies only public or [SerializeField]
			// fields of serializable types, so a plain private field is copied here but keeps its
			// initial value on a Unity clone.
			for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsNotSerialized) list.Add(f);
			fieldCache[type] = fields = list.ToArray();
			return fields;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour fb) ((Behaviour)to).m_enabled = fb.m_enabled;
			foreach (FieldInfo f in CopiedFields(from.GetType())) f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : value;
			if (value is Array a)
			{
				var copy = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			// Any other value is passed through as the same reference, so clone and original share
			// one Dictionary or plain class instance, whereas Unity makes a new instance of a
			// [Serializable] class and does not copy a Dictionary at all.
			return value;
		}

		// ---- Destroy ----
		public static void Destroy(Object obj, float delay)
		{
			if (obj == null) return;
			destroyQueue.Add((obj, delay > 0f ? Time.time + delay : -1f));
		}

		public static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				List<GameObject> tree = Subtree(go);
				foreach (GameObject g in tree)
					if (g.activeInHierarchy) foreach (Component c in g.components.ToArray()) Detach(c, true);
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.components) { if (!c.destroyed) Detach(c, false); c.destroyed = true; }
					g.destroyed = true;
					Objects.Remove(g);
				}
				go.transform.m_parent?.children.Remove(go.transform);
				go.transform.m_parent = null;
			}
			else if (obj is Component c)
			{
				if (c.gameObject.activeInHierarchy) Detach(c, true);
				Detach(c, false);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Detach(Component c, bool disable)
		{
			if (c.destroyed || !c.awoken) return;
			if (disable) { if (!(c is Behaviour b) || b.m_enabled) Messages.Send(c, "OnDisable", null, false); return; }
			Messages.Send(c, "OnDestroy", null, false);
			if (c is MonoBehaviour mb) { StopCoroutines(mb); invokes.RemoveAll(i => i.owner == mb); }
		}

		// ---- Invoke ----
		public static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + time });
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.at > Time.time || !invokes.Contains(i)) continue;
				invokes.Remove(i);
				if (i.owner != null) Messages.Send(i.owner, i.method, null, false);
			}
		}

		// ---- coroutines: each runs to its first yield at once, then a step a frame, waiting while a WWW loads ----
		public static Coroutine StartCoroutine(MonoBehaviour owner, string method)
		{
			MethodInfo m = Messages.Find(owner.GetType(), method, false);
			if (m == null) { Debug.LogError("Coroutine '" + method + "' couldn't be started!"); return null; }
			if (Messages.Call(owner, m, m.GetParameters().Length == 0 ? null : new object[1]) is IEnumerator e)
			{
				var r = new Routine { owner = owner, routine = e };
				routines.Add(r);
				Step(r);
			}
			return new Coroutine();
		}

		public static void StopCoroutines(MonoBehaviour owner) { routines.RemoveAll(r => r.owner == owner); }

		static void Step(Routine r)
		{
			bool more;
			try { more = r.routine.MoveNext(); }
			catch (Exception e) { ReportException(e); more = false; }
			if (more) r.wait = r.routine.Current; else routines.Remove(r);
		}

		static void RunCoroutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (!routines.Contains(r)) continue;
				if (r.owner == null) { routines.Remove(r); continue; }
				// Only a WWW that is still loading holds a routine back; any other yielded value
				// resumes it on the next frame, so yielding a nested Coroutine does not wait for
				// that routine to end, as it does in Unity.
				if (!(r.wait is WWW w && !w.isDone)) Step(r);
			}
		}

		// ---- the frame ----
		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in Objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour mb && mb.m_enabled && mb.awoken && !mb.destroyed) list.Add(mb);
			return list;
		}

		static void Call(string method)
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!mb.isActiveAndEnabled || mb.destroyed) continue;
				EnsureStarted(mb);
				if (mb.isActiveAndEnabled && !mb.destroyed) Messages.Send(mb, method, null, false);
			}
		}

		static void EnsureStarted(MonoBehaviour mb)
		{
			if (mb.started) return;
			mb.started = true;
			Messages.Send(mb, "Start", null, false);
		}

		public static void Frame(float dt)
		{
			frameCount++;
			Time.realtimeSinceStartup += dt;
			Time.deltaTime = dt * Time.timeScale;
			float target = Time.time + Time.deltaTime;
			// As in Unity, behaviours made by another's Start are started too before the frame's updates.
			for (List<MonoBehaviour> fresh; (fresh = Behaviours().FindAll(mb => !mb.started)).Count > 0;)
				foreach (MonoBehaviour mb in fresh) if (mb.isActiveAndEnabled) EnsureStarted(mb);
			// Unity caps a frame's time at Time.maximumDeltaTime, but no cap applies here: a dt of
			// 1 s with the default 0.02 s step runs FixedUpdate and the physics step 50 times
			// before Update.
			while (Time.fixedTime + Time.fixedDeltaTime <= target + 1e-5f)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				Time.time = Time.fixedTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Call("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
			}
			Time.time = target;
			Time.deltaTime = dt * Time.timeScale;
			Call("Update");
			RunInvokes();
			RunCoroutines();
			Call("LateUpdate");
			GUI.BeginFrame();
			Call("OnGUI");
			GUI.EndFrame();
			foreach (var d in destroyQueue.ToArray())
				if (d.at <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.obj); }
			if (levelRequested) LoadPendingLevel();
			Input.EndFrame();
		}

		// ---- scenes ----
		public static void RequestLoad(int index, string name)
		{
			pendingLevel = index; pendingLevelName = name; levelRequested = true;
		}

		public static bool CanBuild(int index) { return index >= 0 && index < UnityHost.SceneNames.Count && UnityHost.SceneLoader != null; }
		public static bool CanBuild(string name) { return CanBuild(UnityHost.SceneNames.IndexOf(name)); }

		static void LoadPendingLevel()
		{
			levelRequested = false;
			int index = pendingLevel >= 0 ? pendingLevel : UnityHost.SceneNames.IndexOf(pendingLevelName);
			if (!CanBuild(index))
			{
				Debug.LogError("Level '" + (pendingLevelName ?? pendingLevel.ToString()) + "' couldn't be loaded");
				return;
			}
			LoadNow(index);
		}

		/// Destroys the scene; a level load keeps the objects marked DontDestroyOnLoad.
		public static void Clear(bool loadingLevel = false)
		{
			foreach (GameObject go in Objects.ToArray())
				if (go.transform.parent == null && !go.destroyed && !(loadingLevel && go.keepOnLoad)) DestroyNow(go);
			Objects.RemoveAll(go => go.destroyed);
			invokes.RemoveAll(i => i.owner == null);
			routines.RemoveAll(r => r.owner == null);
			destroyQueue.Clear();
			deferred.Clear();
			building = 0;
			levelRequested = false;
		}

		public static void LoadNow(int index)
		{
			Clear(true);
			Application.loadedLevel = index;
			Application.loadedLevelName = UnityHost.SceneNames[index];
			Build(() => UnityHost.SceneLoader(index));
		}
	}
}

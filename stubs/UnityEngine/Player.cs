// Stand-in for the Unity engine: the player (scene loading, messages, coroutines, frame loop and the stdin console).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;

namespace UnityEngine
{
	/// <summary>
	/// Replaces Unity's native player loop with a single-threaded frame loop. The scene roots,
	/// coroutines and pending Invoke calls are kept in static lists, and lifecycle messages and
	/// SendMessage are delivered by reflection. At most one console command is read from stdin per
	/// frame, so stdin lines drive the game through `show`, `tap`, `type`, `drag`, `key` and `wait`
	/// instead of real input.
	/// </summary>
	public static class Player
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static bool loaded;
		internal static bool quitRequested;
		internal const int WaitNextFrame = 0, WaitSeconds = 1, WaitEndOfFrame = 2, WaitInner = 3;

		static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
		static float lastFrame = -1f;
		static float waitUntil;

		internal sealed class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float at, repeat;
			public Invocation(MonoBehaviour owner, string method, float at, float repeat) { this.owner = owner; this.method = method; this.at = at; this.repeat = repeat; }
		}

		// ---------- public API ----------

		// "Loads" the scene built in code: fills the given trees' null serialized references with named children,
		// then wakes every active object (Awake on all, then OnEnable on all; Start comes before the first Update).
		public static void LoadScene(params GameObject[] sceneRoots)
		{
			FillScene(sceneRoots);
			loaded = true;
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in SceneObjects(true)) AddBehaviours(go, list);
			RefreshList(list);
		}

		// Only the fill of LoadScene, for a start that adds what the filled objects look up before they wake.
		public static void FillScene(params GameObject[] sceneRoots)
		{
			foreach (GameObject root in sceneRoots)
				if (root != null) FillTree(root);
		}

		// Marks a tree as a prefab asset: out of the scene, no messages; Instantiate/NGUITools.AddChild clone it into the scene.
		public static void MakePrefab(GameObject go)
		{
			if (go._transform._parent != null) go._transform.SetParent(null);
			foreach (GameObject g in Subtree(go)) g.prefab = true;
			Refresh(go);
			FillTree(go);
		}

		// An asset that Resources.Load(path) returns (e.g. a prefab the code loads by path).
		public static void AddResource(string path, Object asset) { Resources.assets[path] = asset; }

		// Runs frames (~60 fps, real time) and the console until Application.Quit, `quit` or the end of stdin.
		public static void Run()
		{
			if (!loaded) LoadScene();
			BlockingCollection<string> lines = new BlockingCollection<string>();
			Thread reader = new Thread(() =>
			{
				try { string line; while ((line = Console.In.ReadLine()) != null) lines.Add(line); }
				finally { lines.CompleteAdding(); }
			});
			reader.IsBackground = true;
			reader.Start();
			const float frame = 1f / 60f;
			while (!quitRequested)
			{
				float start = Time.realtimeSinceStartup;
				Frame();
				// Console lines are taken at most one per frame, and none while a `wait` deadline
				// is pending. Frames keep running meanwhile, so `wait 2` lets about two seconds of
				// real time pass before the next command. The loop ends once stdin is closed and
				// no lines remain.
				if (!quitRequested && Time.realtimeSinceStartup >= waitUntil)
				{
					string line;
					if (lines.TryTake(out line)) Command(line);
					else if (lines.IsCompleted) break;
				}
				int sleep = (int)((start + frame - Time.realtimeSinceStartup) * 1000f);
				if (sleep > 0) Thread.Sleep(sleep);
			}
			List<Behaviour> all = LiveBehaviours();
			foreach (Behaviour b in all) Call(b, "OnApplicationQuit");
			Console.Out.Flush();
		}

		// ---------- scene ----------

		internal static IEnumerable<GameObject> SceneRoots()
		{
			foreach (GameObject go in roots.ToArray())
				if (!go.prefab && !go.suspended && !go.destroyed) yield return go;
		}

		// Scene objects in hierarchy order (roots in creation order); inactive subtrees only when asked.
		internal static List<GameObject> SceneObjects(bool includeInactive)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject root in SceneRoots()) Walk(root, includeInactive, list);
			return list;
		}

		static void Walk(GameObject go, bool includeInactive, List<GameObject> list)
		{
			if (go.destroyed || (!includeInactive && !go._activeSelf)) return;
			list.Add(go);
			foreach (Transform child in go._transform.children.ToArray()) Walk(child._go, includeInactive, list);
		}

		static List<GameObject> Subtree(GameObject go)
		{
			List<GameObject> list = new List<GameObject>();
			Walk(go, true, list);
			return list;
		}

		static void AddBehaviours(GameObject go, List<Behaviour> list)
		{
			foreach (Component c in go.components)
			{
				Behaviour b = c as Behaviour;
				if (b != null && !b.destroyed) list.Add(b);
			}
		}

		static List<Behaviour> LiveBehaviours()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in SceneObjects(false)) AddBehaviours(go, list);
			return list;
		}

		static bool Live(GameObject go)
		{
			// Before LoadScene nothing is live, so components added while the scene is built in
			// code get Awake and OnEnable only when LoadScene runs.
			if (!loaded || (object)go == null || go.destroyed || !go.activeInHierarchy) return false;
			Transform t = go._transform;
			while (t._parent != null) t = t._parent;
			return !t._go.prefab && !t._go.suspended && !t._go.destroyed;
		}

		static bool Alive(MonoBehaviour b) { return !b.destroyed && (object)b._go != null && !b._go.destroyed && b._go.activeInHierarchy; }

		internal static void Refresh(GameObject go)
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject g in Subtree(go)) AddBehaviours(g, list);
			RefreshList(list);
		}

		internal static void RefreshOne(Behaviour b) { RefreshList(new List<Behaviour> { b }); }

		static void RefreshList(List<Behaviour> list)
		{
			foreach (Behaviour b in list)
				if (!b.awoken && !b.destroyed && Live(b._go)) { b.awoken = true; Call(b, "Awake"); }
			foreach (Behaviour b in list)
			{
				bool want = !b.destroyed && b.awoken && b._enabled && Live(b._go);
				if (want && !b.onEnabled) { b.onEnabled = true; Call(b, "OnEnable"); }
				else if (!want && b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
				MonoBehaviour m = b as MonoBehaviour;
				if (m != null && !Alive(m)) foreach (Coroutine co in coroutines) if (co.owner == m) co.done = true;
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				List<GameObject> objs = Subtree(go);
				List<Behaviour> list = new List<Behaviour>();
				foreach (GameObject g in objs) AddBehaviours(g, list);
				foreach (Behaviour b in list) if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
				foreach (Behaviour b in list) if (b.awoken) Call(b, "OnDestroy");
				if (go._transform._parent != null) go._transform._parent.children.Remove(go._transform);
				else roots.Remove(go);
				foreach (GameObject g in objs)
				{
					g.destroyed = true;
					foreach (Component c in g.components) c.destroyed = true;
				}
			}
			else if (o is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			else if (o is Component)
			{
				Component c = (Component)o;
				Behaviour b = c as Behaviour;
				if (b != null && b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
				if (b != null && b.awoken) Call(b, "OnDestroy");
				c._go.components.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
			invokes.RemoveAll(i => i.owner.destroyed);
		}

		// ---------- messages ----------

		static bool IsEngineBase(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
		}

		// Most derived method of that name with that many parameters, any visibility.
		static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			MethodInfo found;
			var key = (type, name, parameters);
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && !IsEngineBase(t) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == parameters && !m.ContainsGenericParameters) { found = m; break; }
			methodCache[key] = found;
			return found;
		}

		internal static void Report(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Console.Error.WriteLine("Exception: " + e);
		}

		static bool Invoke(Component target, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(target, args);
				IEnumerator routine = result as IEnumerator;
				MonoBehaviour mb = target as MonoBehaviour;
				if (routine != null && mb != null) mb.StartCoroutine(routine);
			}
			catch (Exception e) { Report(e); }
			return true;
		}

		static void Call(Behaviour b, string message)
		{
			MethodInfo m = FindMethod(b.GetType(), message, 0);
			if (m != null) Invoke(b, m, null);
		}

		// SendMessage: every MonoBehaviour of the object that has the method (0 or 1 parameter). False when none has it.
		internal static bool Send(GameObject go, string methodName, bool hasValue, object value)
		{
			bool found = false;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour)) continue;
				MethodInfo m = hasValue ? FindMethod(c.GetType(), methodName, 1) : FindMethod(c.GetType(), methodName, 0);
				if (m != null) { found = Invoke(c, m, hasValue ? new object[] { value } : null); continue; }
				m = hasValue ? FindMethod(c.GetType(), methodName, 0) : FindMethod(c.GetType(), methodName, 1);
				if (m != null) found = Invoke(c, m, hasValue ? null : new object[] { m.GetParameters()[0].HasDefaultValue ? m.GetParameters()[0].DefaultValue : null });
			}
			return found;
		}

		// ---------- coroutines and invokes ----------

		internal static void Step(Coroutine co)
		{
			if (co.done) return;
			if (!Alive(co.owner)) { co.done = true; return; }
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (!more) { co.done = true; return; }
			object y = co.routine.Current;
			co.frame = Time._frameCount;
			co.inner = null;
			if (y is WaitForSeconds) { co.wait = WaitSeconds; co.until = Time.time + ((WaitForSeconds)y).seconds; }
			else if (y is WaitForEndOfFrame) co.wait = WaitEndOfFrame;
			else if (y is Coroutine) { co.wait = WaitInner; co.inner = (Coroutine)y; }
			else if (y is IEnumerator)
			{
				Coroutine inner = new Coroutine(co.owner, (IEnumerator)y);
				coroutines.Add(inner);
				co.wait = WaitInner;
				co.inner = inner;
				Step(inner);
			}
			else co.wait = WaitNextFrame;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (!Alive(co.owner)) { co.done = true; continue; }
				bool ready;
				if (endOfFrame) ready = co.wait == WaitEndOfFrame;
				else if (co.wait == WaitNextFrame) ready = co.frame < Time._frameCount;
				else if (co.wait == WaitSeconds) ready = co.frame < Time._frameCount && Time.time >= co.until;
				else if (co.wait == WaitInner) ready = co.inner == null || co.inner.done;
				else ready = false;
				if (ready) Step(co);
			}
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in invokes.ToArray())
			{
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				if (Time.time < inv.at || !invokes.Contains(inv)) continue;
				if (inv.repeat > 0f) inv.at += inv.repeat;
				else invokes.Remove(inv);
				MethodInfo m = FindMethod(inv.owner.GetType(), inv.method, 0);
				if (m != null) Invoke(inv.owner, m, null);
				else Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
			}
		}

		// ---------- frame ----------

		static void Frame()
		{
			float now = Time.realtimeSinceStartup;
			float dt = lastFrame < 0f ? 1f / 60f : Math.Min(Math.Max(now - lastFrame, 0f), 1f / 3f);
			lastFrame = now;
			Time._frameCount++;
			Time._deltaTime = dt * Time.timeScale;
			Time._time += Time._deltaTime;
			// Keys queued by `key` since the last frame count as pressed for exactly this frame
			// and are then dropped.
			Input.down = Input.pending;
			Input.pending = new HashSet<KeyCode>();

			// Only Start, Update and LateUpdate run each frame. Unlike Unity there is no physics
			// step, so FixedUpdate is never called, and a yielded WaitForFixedUpdate just resumes
			// on the next frame.
			List<Behaviour> list = LiveBehaviours();
			foreach (Behaviour b in list)
				if (b.onEnabled && !b.started && !b.destroyed) { b.started = true; Call(b, "Start"); }
			foreach (Behaviour b in list)
				if (b.onEnabled && b.started && !b.destroyed) Call(b, "Update");
			RunInvokes();
			RunCoroutines(false);
			foreach (Behaviour b in list)
				if (b.onEnabled && b.started && !b.destroyed) Call(b, "LateUpdate");
			RunCoroutines(true);
			if (pressed != null) { GameObject released = pressed; pressed = null; if (released) Send(released, "OnPress", true, false); }
			while (destroyQueue.Count > 0)
			{
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in batch)
					try { DestroyNow(o); } catch (Exception e) { Report(e); }
			}
			coroutines.RemoveAll(co => co.done);
		}

		// ---------- console ----------

		static string PathOf(GameObject go)
		{
			string path = go.name;
			for (Transform t = go._transform._parent; t != null; t = t._parent) path = t._go.name + "/" + path;
			return path;
		}

		static void Out(string line)
		{
			Console.Out.WriteLine(line);
			Console.Out.Flush();
		}

		static void Command(string line)
		{
			line = line.TrimEnd('\r');
			if (line.Trim().Length == 0) return;
			int sp = line.IndexOf(' ');
			string cmd = sp < 0 ? line : line.Substring(0, sp);
			string rest = sp < 0 ? "" : line.Substring(sp + 1);
			try
			{
				switch (cmd)
				{
					case "show": Show(); break;
					case "tap": Tap(rest); break;
					case "type": TypeText(rest); break;
					case "drag": Drag(rest); break;
					case "key":
						KeyCode key;
						if (Enum.TryParse(rest.Trim(), true, out key)) Input.pending.Add(key);
						else Out("! unknown key " + rest.Trim());
						break;
					case "wait":
						float seconds;
						if (float.TryParse(rest.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) waitUntil = Time.realtimeSinceStartup + seconds;
						else Out("! bad number " + rest.Trim());
						break;
					case "quit": Application.Quit(); break;
					default: Out("! unknown command"); break;
				}
			}
			catch (Exception e) { Report(e); }
			Console.Out.Flush();
		}

		/// <summary>
		/// Prints one line for each described component in the active scene and then a closing
		/// `--`. Disabled behaviours and components whose Describe gives null are left out, and
		/// newlines in the text print as \n.
		/// </summary>
		static void Show()
		{
			List<string> lines = new List<string>();
			foreach (GameObject go in SceneObjects(false))
			{
				string path = null;
				foreach (Component c in go.components.ToArray())
				{
					if (c.destroyed || (c is Behaviour && !((Behaviour)c)._enabled)) continue;
					string kind, text;
					try { kind = c.Describe(out text); }
					catch (Exception e) { Report(e); continue; }
					if (kind == null) continue;
					if (path == null) path = PathOf(go);
					lines.Add(text == null ? kind + " " + path : kind + " " + path + ": " + text.Replace("\r", "").Replace("\n", "\\n"));
				}
			}
			lines.Add("--");
			Out(string.Join(Environment.NewLine, lines));
		}

		static void Tap(string rest)
		{
			int sp = rest.TrimEnd().LastIndexOf(' ');
			string path = sp < 0 ? rest : rest.Substring(0, sp);
			string method = sp < 0 ? "" : rest.Substring(sp + 1).Trim();
			GameObject go = GameObject.Find(path);
			if (go == null) Out("! not found " + path);
			// a press (OnPress) lasts one frame: the finger is lifted after the next frame's updates
			else if (method == "OnPress" && Send(go, method, true, true)) pressed = go;
			else if (method.Length == 0 || !Send(go, method, false, null)) Out("! no " + method + " on " + path);
		}

		static GameObject pressed;

		static void TypeText(string rest)
		{
			int sp = rest.IndexOf(' ');
			string path = sp < 0 ? rest : rest.Substring(0, sp);
			string text = sp < 0 ? "" : rest.Substring(sp + 1);
			GameObject go = GameObject.Find(path);
			if (go == null) { Out("! not found " + path); return; }
			foreach (Component c in go.components.ToArray())
				if (!c.destroyed && c.ConsoleType(text)) return;
			Out("! cannot type on " + path);
		}

		static void Drag(string rest)
		{
			string[] parts = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length < 2) { Out("! usage: drag PATH TARGETPATH"); return; }
			// object names may hold spaces: split where both sides name an object
			for (int i = 1; i < parts.Length && parts.Length > 2; i++)
			{
				string a = string.Join(" ", parts, 0, i), b = string.Join(" ", parts, i, parts.Length - i);
				if (GameObject.Find(a) != null && GameObject.Find(b) != null) { parts = new[] { a, b }; break; }
			}
			GameObject go = GameObject.Find(parts[0]);
			if (go == null) { Out("! not found " + parts[0]); return; }
			GameObject target = GameObject.Find(parts[1]);
			if (target == null) { Out("! not found " + parts[1]); return; }
			foreach (Component c in go.components.ToArray())
				if (!c.destroyed && c.ConsoleDrag(target)) return;
			Out("! cannot drag " + parts[0]);
		}

		// ---------- scene fill ----------

		static void FillTree(GameObject root)
		{
			List<Component> comps = new List<Component>();
			foreach (GameObject g in Subtree(root))
				foreach (Component c in g.components)
					if (!(c is Transform)) comps.Add(c);
			foreach (Component c in comps)
				Fill(c, 0, new List<Type> { c.GetType() });
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && ((f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), true))) yield return f;
		}

		// Null serialized GameObject/Transform/Component references become a child named after the field.
		static void Fill(Component c, int depth, List<Type> chain)
		{
			if (depth >= 6) return;
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				Type ft = f.FieldType;
				if (f.GetValue(c) == null && SerializedDefault(ft, out object value)) { f.SetValue(c, value); continue; }
				bool isGo = ft == typeof(GameObject), isTransform = ft == typeof(Transform);
				bool isComp = !isGo && !isTransform && typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && !ft.ContainsGenericParameters && !IsEngineBase(ft) && !chain.Contains(ft);
				if (!isGo && !isTransform && !isComp) continue;
				if ((Object)f.GetValue(c) != null) continue;
				// a scene wires a reference to a component on the same object (a controller's view) to that component
				Component same = isComp ? c._go.components.Find(o => o != c && ft.IsInstanceOfType(o)) : null;
				if (same != null) { f.SetValue(c, same); continue; }
				GameObject child = new GameObject(f.Name);
				child.prefab = c._go.prefab;
				child._transform.SetParent(c._go._transform);
				if (isGo) { f.SetValue(c, child); continue; }
				if (isTransform) { f.SetValue(c, child._transform); continue; }
				Component added = child.AddComponent(ft);
				f.SetValue(c, added);
				chain.Add(ft);
				foreach (Component nc in child.components.ToArray())
					if (!(nc is Transform)) Fill(nc, depth + 1, chain);
				chain.RemoveAt(chain.Count - 1);
			}
		}

		// As Unity deserializes them: a null serialized string, array, list or [Serializable] class is empty, not null.
		static bool SerializedDefault(Type ft, out object value)
		{
			value = null;
			if (ft == typeof(string)) value = "";
			else if (ft.IsArray) value = Array.CreateInstance(ft.GetElementType(), 0);
			else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
			else if (ft.IsClass && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
				&& ft.Namespace != "System" && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null) value = Activator.CreateInstance(ft);
			return value != null;
		}

		// ---------- Instantiate ----------

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Clone(Object original, Transform parent)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject;
			if (src == null && original is Component) src = ((Component)original)._go;
			if (src == null)
			{
				Object copy = (Object)memberwiseClone.Invoke(original, null);
				copy.destroyPending = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(src, map, pairs);
			root.name = src.name + "(Clone)";
			root.suspended = true;
			roots.Add(root);
			foreach (KeyValuePair<Component, Component> p in pairs)
			{
				for (Type t = p.Key.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						// as Unity: a game script's unserialized field keeps the value its initializer gives the copy
						if (t.Assembly == typeof(Player).Assembly || f.IsInitOnly || (f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), true))
							f.SetValue(p.Value, Remap(f.GetValue(p.Key), map));
				Behaviour b = p.Key as Behaviour;
				if (b != null) ((Behaviour)p.Value)._enabled = b._enabled;
			}
			if (parent != null) root._transform.SetParent(parent);
			root.suspended = false;
			Refresh(root);
			object result;
			return map.TryGetValue(original, out result) ? (Object)result : root;
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject g = new GameObject(src.name);
			roots.Remove(g);
			g._activeSelf = src._activeSelf;
			g.tag = src.tag;
			map[src] = g;
			map[src._transform] = g._transform;
			g._transform.localPosition = src._transform.localPosition;
			g._transform.localRotation = src._transform.localRotation;
			g._transform.localScale = src._transform.localScale;
			foreach (Component c in src.components)
			{
				if (c.destroyed || c is Transform) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc._go = g;
				g.components.Add(nc);
				map[c] = nc;
				pairs.Add(new KeyValuePair<Component, Component>(c, nc));
			}
			foreach (Transform child in src._transform.children)
			{
				if (child._go.destroyed) continue;
				GameObject gc = CloneTree(child._go, map, pairs);
				gc._transform._parent = g._transform;
				g._transform.children.Add(gc._transform);
			}
			return g;
		}

		// References into the source tree point into the clone; arrays, lists and [Serializable] classes are copied.
		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value is Delegate || value.GetType().IsValueType) return value;
			object mapped;
			if (map.TryGetValue(value, out mapped)) return mapped;
			if (value is Object) return value;
			Type type = value.GetType();
			if (type.IsArray)
			{
				Array src = (Array)value, copy = (Array)src.Clone();
				map[value] = copy;
				if (src.Rank == 1 && !type.GetElementType().IsValueType)
					for (int i = 0; i < src.Length; i++) copy.SetValue(Remap(src.GetValue(i), map), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)value, copy = (IList)Activator.CreateInstance(type);
				map[value] = copy;
				foreach (object item in src) copy.Add(Remap(item, map));
				return copy;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && !type.Assembly.GetName().Name.StartsWith("System"))
			{
				object copy = RuntimeHelpers.GetUninitializedObject(type);
				map[value] = copy;
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(copy, Remap(f.GetValue(value), map));
				return copy;
			}
			return value;
		}
	}
}

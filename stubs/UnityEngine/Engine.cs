// Stand-in for the Unity player (Unity engine, not available here): the frame loop, the scene's objects,
// message calls, cloning, destruction and scene loading. EngineHost is the host program's handle on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		// Seconds of game time one frame takes (before timeScale).
		public static float TimeStep = 0.02f;
		// The host's scenes: whether it knows a name, and building a scene's root objects.
		public static Func<string, bool> SceneExists;
		public static Action<string> BuildScene;
		public static bool QuitRequested;
		// What IMGUI drew in the last completed frame: "label: text", "button: caption", "field: text"...
		public static List<string> Drawn = new List<string>();
		public static Vector3 MousePosition;

		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<GameObject> assets = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly List<KeyValuePair<float, Object>> timedDoomed = new List<KeyValuePair<float, Object>>();
		static readonly List<string> loadedScenes = new List<string>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>>[] methods = { new Dictionary<Type, Dictionary<string, MethodInfo>>(), new Dictionary<Type, Dictionary<string, MethodInfo>>() };
		static readonly Dictionary<Renderer, bool> visible = new Dictionary<Renderer, bool>(ReferenceEqualityComparer.Instance);
		static string pendingScene;
		internal static bool inFrame;
		internal static bool afterGUI;

		public static IEnumerable<GameObject> SceneObjects { get { return scene.Where(g => !g.destroyed).ToList(); } }

		// A GameObject that is an asset: no messages, not found in the scene, kept over scene loads.
		public static GameObject CreatePrefab(string name)
		{
			var go = new GameObject(name, true);
			go.isAsset = true;
			assets.Add(go);
			return go;
		}

		public static void QueueKey(KeyCode key) { Input.queued.Add(key); }
		public static void QueueClick(string caption) { GUI.queuedClicks.Add(caption); }
		public static void QueueText(string text) { GUI.queuedTexts.Enqueue(text); }

		public static void LoadScene(string name) { Application.LoadLevel(name); }

		// One frame, in Unity's order.
		public static void Frame()
		{
			inFrame = true;
			Input.NextFrame();
			Network.Poll();
			foreach (var b in Behaviours())
				if (b.onEnableCalled && !b.started && !b.destroyed)
				{
					b.started = true;
					Message(b, "Start");
				}
			foreach (var b in Behaviours())
				Tick(b, "Update");
			RunInvokes();
			Coroutine.RunDue(false);
			foreach (var b in Behaviours())
				Tick(b, "LateUpdate");
			UpdateVisibility();
			GUI.BeginFrame();
			foreach (var b in Behaviours())
				Tick(b, "OnGUI");
			Drawn = GUI.EndFrame();
			afterGUI = true;
			Coroutine.RunDue(true);
			foreach (var t in timedDoomed.Where(t => t.Key - Time.Tolerance <= Time.time).ToList())
			{
				timedDoomed.Remove(t);
				doomed.Add(t.Value);
			}
			while (doomed.Count > 0)
			{
				var now = doomed.ToArray();
				doomed.Clear();
				foreach (var o in now)
					DestroyNow(o);
			}
			afterGUI = false;
			inFrame = false;
			NetworkTransport.EndFrame();
			LoadPending();
			Time.Advance();
		}

		// Frames for that many seconds of unscaled time, or until the game quits.
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / TimeStep - 0.0001f);
			for (int i = 0; i < frames && !QuitRequested; i++)
				Frame();
		}

		// Unity's shutdown when the player ends: OnApplicationQuit (unless Application.Quit sent it), then every
		// object goes (OnDisable, OnDestroy).
		public static void Shutdown()
		{
			if (!QuitRequested)
				Application.Quit();
			DestroyAll();
		}

		static void DestroyAll()
		{
			foreach (var go in scene.ToArray())
				if (!go.destroyed && go.transform.parent == null)
					DestroyNow(go);
		}

		// Back to a blank engine: no objects or prefabs, time 0, no input, PlayerPrefs read again from PROGRAM_DATA.
		public static void Reset()
		{
			DestroyAll();
			foreach (var go in assets)
				foreach (var c in go.components)
					c.destroyed = go.destroyed = true;
			scene.Clear();
			assets.Clear();
			invokes.Clear();
			doomed.Clear();
			timedDoomed.Clear();
			visible.Clear();
			loadedScenes.Clear();
			Coroutine.running.Clear();
			pendingScene = null;
			inFrame = afterGUI = QuitRequested = false;
			Drawn = new List<string>();
			MousePosition = Vector3.zero;
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Screen.Reset();
			Application.Reset();
			PlayerPrefs.Reset();
			Network.Reset();
		}

		// Sends a message to every live behaviour of the scene (quit, network events).
		internal static void BroadcastAll(string message, object arg, bool hasArg)
		{
			foreach (var b in Behaviours())
				if (!b.destroyed && b.owner.activeInHierarchy)
					Message(b, message, arg, hasArg);
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (var go in scene)
				foreach (var c in go.components)
					if (c is MonoBehaviour)
						list.Add((MonoBehaviour)c);
			return list;
		}

		// Start comes before a behaviour's first Update (or LateUpdate, OnGUI).
		static void Tick(MonoBehaviour b, string message)
		{
			if (!b.onEnableCalled || b.destroyed)
				return;
			if (!b.started)
			{
				b.started = true;
				Message(b, "Start");
				if (!b.onEnableCalled || b.destroyed)
					return;
			}
			Message(b, message);
		}

		// The render step: scripts beside a renderer hear when it comes into or goes out of a camera's view.
		static void UpdateVisibility()
		{
			foreach (var go in scene.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy)
					continue;
				var receivers = go.components.OfType<MonoBehaviour>().Where(b => FindMethod(b.GetType(), "OnBecameVisible", false) != null
					|| FindMethod(b.GetType(), "OnBecameInvisible", false) != null).ToList();
				var r = receivers.Count > 0 ? go.GetComponent<Renderer>() : null;
				if (r == null)
					continue;
				bool now = r.isVisible, before;
				visible.TryGetValue(r, out before);
				if (now == before)
					continue;
				visible[r] = now;
				foreach (var b in receivers)
					if (!b.destroyed)
						Message(b, now ? "OnBecameVisible" : "OnBecameInvisible");
			}
		}

		// ---- messages ----

		// Calls a message if the behaviour has it (an IEnumerator result runs as a coroutine); true if it had it.
		internal static bool Message(MonoBehaviour b, string name, object arg = null, bool hasArg = false)
		{
			bool found;
			var result = Call(b, name, arg, hasArg, out found);
			if (result is IEnumerator && b.owner.activeInHierarchy)
				Coroutine.Start(b, (IEnumerator)result, null);
			return found;
		}

		internal static object Call(object target, string name, object arg, bool hasArg)
		{
			bool found;
			return Call(target, name, arg, hasArg, out found);
		}

		// Exceptions are logged as Unity does, and the caller goes on.
		static object Call(object target, string name, object arg, bool hasArg, out bool found)
		{
			var m = FindMethod(target.GetType(), name, hasArg);
			found = m != null;
			if (m == null)
				return null;
			try
			{
				return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException, target as Object);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e, target as Object);
			}
			return null;
		}

		// A method of any access level, declared by the class or a base class of the game's; with the
		// argument if one is given and the method takes one, else without.
		static MethodInfo FindMethod(Type type, string name, bool hasArg)
		{
			Dictionary<string, MethodInfo> known;
			if (!methods[hasArg ? 1 : 0].TryGetValue(type, out known))
				methods[hasArg ? 1 : 0][type] = known = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (known.TryGetValue(name, out found))
				return found;
			var candidates = new List<MethodInfo>();
			for (var t = type; t != null && !IsEngineCore(t); t = t.BaseType)
				candidates.AddRange(t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1));
			found = candidates.FirstOrDefault(m => m.GetParameters().Length == (hasArg ? 1 : 0))
				?? (hasArg ? candidates.FirstOrDefault(m => m.GetParameters().Length == 0) : null);
			known[name] = found;
			return found;
		}

		internal static Type FindType(string className)
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = asm.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				var t = types.FirstOrDefault(x => x.Name == className && typeof(Component).IsAssignableFrom(x));
				if (t != null)
					return t;
			}
			return null;
		}

		internal sealed class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float time;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
		{
			invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + delay });
		}

		static void RunInvokes()
		{
			foreach (var i in invokes.ToArray())
			{
				if (i.time - Time.Tolerance > Time.time || !invokes.Contains(i))
					continue;
				invokes.Remove(i);
				bool found;
				Call(i.owner, i.method, null, false, out found);
				if (!found)
					Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}

		// ---- activation ----

		static bool Live(GameObject go) { return !go.destroyed && !go.isAsset && go.activeInHierarchy; }

		// Brings the behaviours of an object and its children in line with their activity: Awake once when
		// first active, OnEnable/OnDisable as they become enabled and active or stop being so.
		internal static void Refresh(GameObject go)
		{
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour)
					Sync((MonoBehaviour)c);
			if (!Live(go))
				Coroutine.StopWhere(co => co.owner.owner == go);
			foreach (var child in go.transform.children.ToArray())
				Refresh(child.gameObject);
		}

		internal static void Sync(MonoBehaviour b)
		{
			if (b.destroyed)
				return;
			if (!b.awoken && Live(b.owner))
			{
				b.awoken = true;
				Message(b, "Awake");
			}
			bool on = !b.destroyed && b.awoken && b.enabledFlag && Live(b.owner);
			if (on && !b.onEnableCalled)
			{
				b.onEnableCalled = true;
				Message(b, "OnEnable");
			}
			else if (!on && b.onEnableCalled)
			{
				b.onEnableCalled = false;
				Message(b, "OnDisable");
			}
		}

		static List<GameObject> Subtree(GameObject go)
		{
			var list = new List<GameObject> { go };
			for (int i = 0; i < list.Count; i++)
				foreach (var child in list[i].transform.children)
					list.Add(child.gameObject);
			return list;
		}

		// An object put under an asset becomes part of it.
		internal static void Reparented(GameObject go)
		{
			var p = go.transform.parent;
			if (p != null && p.gameObject.isAsset && !go.isAsset)
				foreach (var g in Subtree(go))
				{
					g.isAsset = true;
					scene.Remove(g);
					assets.Add(g);
				}
			Refresh(go);
		}

		// ---- destruction ----

		internal static void DestroyLater(Object obj, float delay)
		{
			if (obj == null)
				return;
			if (delay > 0f)
				timedDoomed.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
			else
				doomed.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null)
				return;
			if (obj is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
				return;
			}
			var component = obj as Component;
			if (component != null)
			{
				var b = component as MonoBehaviour;
				if (b != null && b.onEnableCalled)
				{
					b.onEnableCalled = false;
					Message(b, "OnDisable");
				}
				if (b != null && b.awoken)
					Message(b, "OnDestroy");
				component.destroyed = true;
				component.owner.components.Remove(component);
				Forget(component);
				return;
			}
			var go = obj as GameObject;
			if (go == null)
			{
				obj.destroyed = true;
				return;
			}
			var all = Subtree(go);
			var behaviours = all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (var b in behaviours)
				if (b.onEnableCalled)
				{
					b.onEnableCalled = false;
					Message(b, "OnDisable");
				}
			foreach (var b in behaviours)
				if (b.awoken && !b.destroyed)
					Message(b, "OnDestroy");
			if (go.transform.parent != null)
				go.transform.parent.children.Remove(go.transform);
			foreach (var g in all)
			{
				g.destroyed = true;
				foreach (var c in g.components)
				{
					c.destroyed = true;
					Forget(c);
				}
				scene.Remove(g);
				assets.Remove(g);
			}
		}

		static void Forget(Component c)
		{
			Coroutine.StopWhere(co => co.owner == c);
			invokes.RemoveAll(i => i.owner == c);
			if (c is Renderer)
				visible.Remove((Renderer)c);
		}

		// ---- cloning ----

		// Copies a game object (or the object of a component) with its components and children into the scene, as
		// Instantiate does: fields are copied, references into the copied hierarchy point to the copies.
		internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			var source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null)
			{
				var copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var root = CloneTree(source, null, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
			root.name = source.name + "(Clone)";
			if (placed)
			{
				root.transform.position = position;
				root.transform.rotation = rotation;
			}
			foreach (var g in Subtree(root))
				scene.Add(g);
			Refresh(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name, true);
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeFlag = source.activeFlag;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPos = source.transform.localPos;
			go.transform.localRot = source.transform.localRot;
			go.transform.localScl = source.transform.localScl;
			if (parent != null)
			{
				go.transform.parentTransform = parent;
				parent.children.Add(go.transform);
			}
			foreach (var c in source.components)
			{
				if (c is Transform)
					continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.owner = go;
				if (c is Behaviour)
					((Behaviour)copy).enabledFlag = ((Behaviour)c).enabledFlag;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (var child in source.transform.children)
				CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static bool IsEngineCore(Type t)
		{
			return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);
		}

		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map, int depth)
		{
			for (var t = type; t != null && !IsEngineCore(t); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsInitOnly && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType))
					{
						var value = CopyValue(f.GetValue(from), map, depth);
						if (value != Keep)
							f.SetValue(to, value);
					}
		}

		static readonly object Keep = new object();

		// Unity's copy of a field's value: objects by reference (remapped), arrays, lists and the game's
		// serializable classes by value. Other classes (dictionaries, services) are not copied: the copy keeps
		// what its constructor gave it.
		static object CopyValue(object value, Dictionary<object, object> map, int depth)
		{
			if (value == null || value is string || value.GetType().IsValueType)
				return value;
			object mapped;
			if (value is Object)
				return map.TryGetValue(value, out mapped) ? mapped : value;
			var type = value.GetType();
			if (value is Array)
			{
				var array = (Array)value;
				var copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyElement(array.GetValue(i), map, depth), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)value)
					list.Add(CopyElement(item, map, depth));
				return list;
			}
			if (type.IsSerializable && type.Assembly != typeof(object).Assembly && depth < 7 && type.GetConstructor(Type.EmptyTypes) != null)
			{
				var copy = Activator.CreateInstance(type);
				CopyFields(value, copy, type, map, depth + 1);
				return copy;
			}
			return Keep;
		}

		static object CopyElement(object item, Dictionary<object, object> map, int depth)
		{
			var value = CopyValue(item, map, depth);
			return value == Keep ? item : value;
		}

		// ---- scenes ----

		internal static void RequestScene(string name)
		{
			if (SceneExists == null || !SceneExists(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.\nTo add a level to the build settings use the menu File->Build Settings...");
				return;
			}
			pendingScene = name;
			if (!inFrame && !Application.isLoadingLevel)
				LoadPending();
		}

		// A load asked for while a scene is being built waits until it is built.
		static void LoadPending()
		{
			while (pendingScene != null)
			{
				var name = pendingScene;
				pendingScene = null;
				LoadNow(name);
			}
		}

		// The old scene's objects go (those kept by DontDestroyOnLoad stay), then the host builds the new one.
		static void LoadNow(string name)
		{
			Application.isLoadingLevel = true;
			foreach (var go in scene.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad)
					DestroyNow(go);
			if (!loadedScenes.Contains(name))
				loadedScenes.Add(name);
			Application.loadedLevelName = name;
			Application.loadedLevel = loadedScenes.IndexOf(name);
			if (BuildScene != null)
				BuildScene(name);
			Application.isLoadingLevel = false;
		}
	}
}

// Stand-in for the Unity player loop: scenes, object lifecycle messages, frames, Invoke,
// coroutines, Destroy and Instantiate. The start (example/) and the tests drive it through the
// public members of Engine; the game scripts only reach it through Unity's own API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;

		/// <summary>
		/// Where printed lines go (the console by default); every line is also kept in Printed.
		/// </summary>
		public static Action<string> Output = Console.WriteLine;
		public static readonly List<string> Printed = new List<string>();
		public static bool QuitRequested { get; internal set; }

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<float, Object>> delayedDestroys = new List<KeyValuePair<float, Object>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static bool building;
		internal static bool loading;
		static long invokeCount;
		internal static string pendingLoad;
		internal static AsyncOperation pendingAsync;

		class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float time;
			public long order;
		}

		public static void Print(string line)
		{
			Printed.Add(line);
			if (Output != null)
				Output(line);
		}

		/// <summary>
		/// The scene builder runs with lifecycle messages held back; Awake and OnEnable follow once
		/// the whole scene stands.
		/// </summary>
		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name))
				sceneOrder.Add(name);
			scenes[name] = build;
		}

		/// <summary>
		/// Ends the last run as quitting would (every object disabled and destroyed), forgets every
		/// timer and input, and starts PlayerPrefs from the given file (none: empty and unsaved).
		/// </summary>
		public static void Reset(string prefsPath = null)
		{
			// Only OnDisable and OnDestroy reach the scripts; Unity sends OnApplicationQuit to
			// every script before quitting, and it is not sent here.
			foreach (GameObject g in LiveObjects().Where(g => g.transform.parent == null))
				DestroyNow(g);
			foreach (GameObject g in objects)
				MarkDestroyed(g);
			objects.Clear();
			pendingStart.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			delayedDestroys.Clear();
			Printed.Clear();
			pendingLoad = null;
			pendingAsync = null;
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			Physics2D.Reset();
			// A fixed seed makes every run draw the same numbers; Unity seeds Random differently
			// at each start.
			Random.InitState(0);
			PlayerPrefs.Open(prefsPath);
			Application.loadedLevelName = string.Empty;
		}

		/// <summary>
		/// One finger in screen pixels; each change is seen on a frame of its own.
		/// </summary>
		public static void Press(float x, float y) { Input.Touch(x, y, true); }
		public static void Move(float x, float y) { Input.Touch(x, y, null); }
		public static void Release(float x, float y) { Input.Touch(x, y, false); }

		/// <summary>
		/// The key is down on the next frame and up on the one after.
		/// </summary>
		public static void Key(KeyCode key) { Input.Key(key); }

		/// <summary>
		/// The device's attitude in degrees, as the gyroscope, compass and accelerometer read it.
		/// </summary>
		public static void Tilt(float x, float y, float z) { Input.Tilt(x, y, z); }

		public static IEnumerable<GameObject> SceneObjects { get { return LiveObjects(); } }

		internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => !g.destroyed && !g.isPrefab).ToList(); }

		internal static void Register(GameObject g) { objects.Add(g); }

		/// <summary>
		/// Takes an object and its children out of the scene: a prefab gets no messages and is not
		/// found, and Instantiate makes live copies of it.
		/// </summary>
		public static void MakePrefab(GameObject root) { MarkPrefab(root); }

		internal static void MarkPrefab(GameObject g)
		{
			g.isPrefab = true;
			objects.Remove(g);
			foreach (Transform child in g.transform.children)
				MarkPrefab(child.gameObject);
		}

		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded");
				return;
			}
			loading = true;
			foreach (GameObject g in LiveObjects().Where(g => g.transform.parent == null && !g.persistent))
				DestroyNow(g);
			ProcessDestroys();
			// Unity sends OnLevelWasLoaded only for scenes loaded after the first one.
			bool firstScene = string.IsNullOrEmpty(Application.loadedLevelName);
			Application.loadedLevelName = name;
			Application.loadedLevel = sceneOrder.IndexOf(name);
			Time.LevelLoaded();
			int first = objects.Count;
			building = loading = true;
			try
			{
				build();
			}
			finally
			{
				building = false;
			}
			try
			{
				foreach (GameObject g in objects.Skip(first).ToList())
					if (!g.destroyed && !g.isPrefab && g.activeInHierarchy)
						foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>())
							Awaken(b);
			}
			finally
			{
				loading = false;
			}
			if (!firstScene)
				foreach (GameObject g in LiveObjects())
					if (g.activeInHierarchy)
						foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>())
							Send(b, "OnLevelWasLoaded", new object[] { Application.loadedLevel });
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames && !QuitRequested; i++)
				Step();
		}

		/// <summary>
		/// One frame: Start, physics, Update, due invokes, coroutines, then destroys and a pending
		/// scene load.
		/// </summary>
		public static void Step()
		{
			Time.Advance();
			Input.BeginFrame();

			foreach (MonoBehaviour b in pendingStart.ToList())
			{
				if (b.destroyed)
					pendingStart.Remove(b);
				else if (b.enabled && b.gameObject.activeInHierarchy)
				{
					pendingStart.Remove(b);
					b.started = true;
					Send(b, "Start", null);
				}
			}

			// Physics2D.Step is called once per frame with the whole deltaTime, and no FixedUpdate
			// is sent; Unity steps physics in fixed steps of Time.fixedDeltaTime, as many per
			// frame as the elapsed time needs, calling FixedUpdate before each.
			if (Time.deltaTime > 0)
				Physics2D.Step(Time.deltaTime);

			// Only Update is sent; Unity follows it each frame with LateUpdate, which no script
			// gets here.
			foreach (GameObject g in LiveObjects())
				foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>())
					if (b.started && b.enabled && !b.destroyed && g.activeInHierarchy)
						Send(b, "Update", null);

			RunInvokes();
			RunCoroutines();

			foreach (var d in delayedDestroys.Where(d => d.Key <= Time.time).ToList())
			{
				delayedDestroys.Remove(d);
				Destroy(d.Value, 0);
			}
			ProcessDestroys();

			if (pendingAsync != null && pendingAsync.allowSceneActivation)
			{
				AsyncOperation op = pendingAsync;
				pendingAsync = null;
				LoadScene(op.sceneName);
				op.isDone = true;
			}
			else if (pendingLoad != null)
			{
				string name = pendingLoad;
				pendingLoad = null;
				LoadScene(name);
			}
		}

		static void Awaken(MonoBehaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake", null);
			}
			if (b.enabled && !b.enableCalled && !b.destroyed && b.gameObject.activeInHierarchy)
			{
				b.enableCalled = true;
				if (!b.started && !pendingStart.Contains(b))
					pendingStart.Add(b);
				Send(b, "OnEnable", null);
			}
		}

		static void Disable(MonoBehaviour b)
		{
			if (!b.enableCalled)
				return;
			b.enableCalled = false;
			Send(b, "OnDisable", null);
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && !building && !c.gameObject.isPrefab && c.gameObject.activeInHierarchy)
				Awaken(b);
		}

		internal static void ActiveChanged(GameObject g, bool nowActive)
		{
			if (building || g.isPrefab || g.destroyed)
				return;
			foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>())
			{
				if (nowActive)
					Awaken(b);
				else
				{
					Disable(b);
					StopCoroutines(b, null);
				}
			}
			foreach (Transform child in g.transform.children.ToList())
				if (child.gameObject.activeSelf)
					ActiveChanged(child.gameObject, nowActive);
		}

		internal static void EnabledChanged(Behaviour c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || building || !b.awoken || !b.gameObject.activeInHierarchy)
				return;
			if (b.enabled)
				Awaken(b);
			else
				Disable(b);
		}

		internal static void DontDestroyOnLoad(Object obj)
		{
			GameObject g = obj as GameObject ?? ((Component)obj).gameObject;
			// A child marks its root, so the whole hierarchy survives scene loads; Unity keeps
			// only root objects this way and warns when given a child.
			while (g.transform.parent != null)
				g = g.transform.parent.gameObject;
			g.persistent = true;
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (obj == null)
				return;
			if (delay > 0)
			{
				delayedDestroys.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
				return;
			}
			if (!obj.pendingDestroy)
			{
				obj.pendingDestroy = true;
				destroyQueue.Add(obj);
			}
		}

		static void ProcessDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				Object obj = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (obj.destroyed)
					continue;
				if (obj is GameObject)
					DestroyNow((GameObject)obj);
				else if (obj is Component && !(obj is Transform))
				{
					Component c = (Component)obj;
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null)
					{
						Disable(b);
						if (b.awoken)
							Send(b, "OnDestroy", null);
					}
					c.gameObject.components.Remove(c);
					c.destroyed = true;
				}
				else if (!(obj is Component))
					obj.destroyed = true;
			}
		}

		static void DestroyNow(GameObject g)
		{
			if (g.destroyed)
				return;
			foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>())
			{
				Disable(b);
				if (b.awoken)
					Send(b, "OnDestroy", null);
			}
			foreach (Transform child in g.transform.children.ToList())
				DestroyNow(child.gameObject);
			if (g.transform.parent != null)
				g.transform.parent.children.Remove(g.transform);
			MarkDestroyed(g);
			objects.Remove(g);
		}

		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.components)
				c.destroyed = true;
		}

		internal static Object Instantiate(Object original, Vector3? position)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			bool wasBuilding = building;
			building = true;
			GameObject clone;
			try
			{
				clone = CloneTree(source, null, map);
				clone.name = source.name + "(Clone)";
				clone.transform.localPosition = position ?? source.transform.position;
				foreach (var pair in map.ToList())
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
				foreach (object c in map.Values)
					if (c is Component)
						((Component)c).Cloned();
			}
			finally
			{
				building = wasBuilding;
			}
			if (!building && clone.activeInHierarchy)
				ActiveChanged(clone, true);
			return original is GameObject ? clone : (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(source.name);
			g.tag = source.tag;
			g.layer = source.layer;
			if (!source.activeSelf)
				g.SetActive(false);
			map[source] = g;
			map[source.transform] = g.transform;
			if (parent != null)
			{
				g.transform.parentTransform = parent;
				parent.children.Add(g.transform);
			}
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				Component copy = (Component)Activator.CreateInstance(c.GetType());
				g.AddInternal(copy);
				if (c is Behaviour)
					((Behaviour)copy).enabled = ((Behaviour)c).enabled;
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children.Where(t => !t.destroyed))
				CloneTree(child.gameObject, g.transform, map);
			return g;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
		{
			// Every field is copied, private and unserialized ones included, except delegate
			// fields; Unity's Instantiate copies only serialized fields and leaves the rest at
			// their initial values.
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
						f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		/// <summary>
		/// References into the copied hierarchy point at the copies; arrays, lists and serializable
		/// classes are copied, other references shared.
		/// </summary>
		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null)
				return null;
			object mapped;
			if (map.TryGetValue(value, out mapped))
				return mapped;
			Type type = value.GetType();
			if (value is Array)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
					copy.SetValue(CopyValue(source.GetValue(i), map), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
					copy.Add(CopyValue(item, map));
				return copy;
			}
			if (type.IsClass && !(value is Object) && type.IsDefined(typeof(SerializableAttribute), false) && type != typeof(string) && !type.IsArray)
			{
				object copy = Activator.CreateInstance(type, true);
				map[value] = copy;
				CopyFields(value, copy, type, map);
				return copy;
			}
			return value;
		}

		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			MethodInfo m;
			if (methods.TryGetValue(key, out m))
				return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == args);
			methods[key] = m;
			return m;
		}

		/// <summary>
		/// Calls a message by name, private ones too; an exception is printed, as Unity logs it,
		/// and the frame goes on.
		/// </summary>
		internal static bool Send(MonoBehaviour b, string name, object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), name, args == null ? 0 : args.Length);
			if (m == null)
				return false;
			Invoke(b, m, args);
			return true;
		}

		internal static object Call(MonoBehaviour b, string name, object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), name, args == null ? 0 : args.Length);
			if (m == null)
			{
				Debug.LogError("Method " + b.GetType().Name + "." + name + " not found");
				return null;
			}
			return Invoke(b, m, args);
		}

		static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try
			{
				// A message that returns IEnumerator, such as an IEnumerator Start, is only
				// called: the returned enumerator is dropped, so none of its body runs; Unity runs
				// such a Start as a coroutine.
				return m.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + b.GetType().Name + "." + m.Name + "\n" + e.InnerException.StackTrace);
				return null;
			}
		}

		internal static void AddInvoke(MonoBehaviour b, string method, float delay)
		{
			invokes.Add(new Invocation { target = b, method = method, time = Time.time + delay, order = invokeCount++ });
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ThenBy(i => i.order).ToList())
			{
				if (!invokes.Remove(i) || i.target == null)
					continue;
				Call(i.target, i.method, null);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (owner == null || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, methodName = name, startFrame = Time.frameCount };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && (name == null || c.methodName == name)).ToList())
			{
				c.done = true;
				coroutines.Remove(c);
			}
		}

		static void Advance(Coroutine c)
		{
			while (c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogError(e.GetType().Name + ": " + e.Message + " in coroutine of " + c.owner.GetType().Name + "\n" + e.StackTrace);
					break;
				}
				if (c.done)
					return;
				if (!moved)
				{
					c.stack.Pop();
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator)
				{
					c.stack.Push((IEnumerator)yielded);
					continue;
				}
				c.waitingFor = yielded;
				if (yielded is WaitForSeconds)
					c.resumeTime = Time.time + ((WaitForSeconds)yielded).seconds;
				return;
			}
			c.done = true;
			coroutines.Remove(c);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done || c.startFrame == Time.frameCount)
					continue;
				if (c.owner == null || !c.owner.gameObject.activeInHierarchy)
				{
					c.done = true;
					coroutines.Remove(c);
					continue;
				}
				object w = c.waitingFor;
				if (w is WaitForSeconds && Time.time < c.resumeTime)
					continue;
				if (w is Coroutine && !((Coroutine)w).done)
					continue;
				if (w is AsyncOperation && !((AsyncOperation)w).isDone)
					continue;
				Advance(c);
			}
		}
	}
}

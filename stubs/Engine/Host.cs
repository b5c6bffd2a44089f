// Stand-in for the Unity engine (UnityEngine): the player loop behind the scripts. It runs frames on
// simulated time (1/60 s each, no sleeping, same result every run), calls Awake, OnEnable, Start,
// FixedUpdate, Update and OnDisable, delivers messages, invokes and coroutines, removes destroyed
// objects and loads scenes. The start program and the tests drive it through the public members here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public const float frameTime = 1f / 60f;

		/// <summary>Given a scene name, returns what creates its objects, or null for a scene the game lacks.</summary>
		public static Func<string, Action> scenes;

		/// <summary>What the stand-ins printed (URLs opened, ads, sign-in, logs), oldest first.</summary>
		public static readonly List<string> printed = new List<string>();
		public static readonly List<string> errors = new List<string>();
		public static bool quit;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static long nextSerial, frame;
		internal static double time, realtime, fixedBacklog;
		internal static float deltaTime;
		internal static string pendingLevel;
		static readonly List<string> levelNames = new List<string>();
		static int deferring;
		static long deferFrom;
		static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();

		internal sealed class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public float repeat;
			public bool cancelled;
		}

		/// <summary>Clears every object, timer, input, preference cache and stand-in state; preferences are read from dataPath.</summary>
		public static void Reset(string dataPath = null)
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear();
			destroyQueue.Clear();
			invokes.Clear();
			coroutines.Clear();
			levelNames.Clear();
			printed.Clear();
			errors.Clear();
			quit = false;
			frame = 0;
			time = realtime = fixedBacklog = 0;
			deltaTime = 0;
			pendingLevel = null;
			deferring = 0;
			Time.timeScale = 1f;
			Random.source = new System.Random(1);
			Application.Reset(dataPath);
			Screen.width = 1280;
			Screen.height = 720;
			Input.Reset();
			Physics2D.contacts.Clear();
			SystemInfo.deviceModel = "Generic Android Device";
			Social.signedIn = false;
			UICamera.selectedObject = null;
			Chartboost.Reset();
			AdMob.Reset();
			Vungle.Reset();
			PlayGameServices.Reset();
		}

		/// <summary>Loads a scene at once, as the player does when the game opens.</summary>
		public static void Load(string scene)
		{
			pendingLevel = null;
			LoadNow(scene);
		}

		public static void Run(float seconds)
		{
			for (int i = Mathf.RoundToInt(seconds / frameTime); i > 0 && !quit; i--) Frame();
		}

		/// <summary>An asset that is not in the scene: nothing on it runs until it is instantiated.</summary>
		public static GameObject Prefab(string name)
		{
			return new GameObject(name) { asset = true };
		}

		/// <summary>Makes objects as a scene does: all of them exist before the first Awake runs.</summary>
		public static void Build(Action make)
		{
			BeginDefer();
			make();
			EndDefer();
		}

		public static void Print(string line)
		{
			printed.Add(line);
		}

		public static void Frame()
		{
			frame++;
			realtime += frameTime;
			deltaTime = frameTime * Time.timeScale;
			time += deltaTime;
			RunStarts();
			float frameDelta = deltaTime;
			fixedBacklog += deltaTime;
			while (fixedBacklog >= Time.fixedDeltaTime - 1e-6)
			{
				fixedBacklog -= Time.fixedDeltaTime;
				deltaTime = Time.fixedDeltaTime;
				RunAll("FixedUpdate");
				Physics2D.Step(Time.fixedDeltaTime);
			}
			deltaTime = frameDelta;
			RunAll("Update");
			RunInvokes();
			RunCoroutines();
			foreach (ParticleSystem ps in Live<ParticleSystem>()) ps.Tick(deltaTime);
			Input.EndFrame();
			foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
			destroyQueue.Clear();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadNow(level);
			}
		}

		/// <summary>Objects in creation order, each followed by its children, depth first.</summary>
		internal static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToArray())
			{
				foreach (GameObject inner in Tree(child.gameObject)) yield return inner;
			}
		}

		/// <summary>Components of type T on active objects.</summary>
		internal static List<T> Live<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					if (c is T t && !c.destroyed) found.Add(t);
				}
			}
			return found;
		}

		static void LoadNow(string scene)
		{
			Action build = scenes == null ? null : scenes(scene);
			if (build == null)
			{
				Debug.LogError("Level '" + scene + "' couldn't be loaded because it is not in the build");
				return;
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null && !go.keep && !go.asset) DestroyNow(go);
			}
			if (!levelNames.Contains(scene)) levelNames.Add(scene);
			Application.loadedLevelName = scene;
			Application.loadedLevel = levelNames.IndexOf(scene);
			Build(build);
			foreach (GameObject go in objects.ToArray())
			{
				Message(go, "OnLevelWasLoaded", Application.loadedLevel, true, SendMessageOptions.DontRequireReceiver, false);
			}
		}

		/// <summary>Objects made between these two all exist before the first of their Awakes runs.</summary>
		static void BeginDefer()
		{
			if (deferring++ == 0) deferFrom = nextSerial;
		}

		static void EndDefer()
		{
			if (--deferring > 0) return;
			foreach (GameObject go in objects.ToArray())
			{
				if (go.serial >= deferFrom) SyncTree(go, false);
			}
		}

		internal static void SyncTree(GameObject go, bool withChildren = true)
		{
			foreach (GameObject inner in withChildren ? Tree(go).ToArray() : new[] { go })
			{
				foreach (Component c in inner.components.ToArray())
				{
					if (c is Behaviour b) Sync(b);
				}
			}
		}

		/// <summary>
		/// Brings a script in line with its object: Awake the first time the object is active, OnEnable
		/// and OnDisable as it turns on and off. An inactive object's coroutines stop.
		/// </summary>
		internal static void Sync(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || deferring > 0 && mb.gameObject.serial >= deferFrom) return;
			GameObject go = mb.gameObject;
			if (!go.activeInHierarchy || mb.destroyed)
			{
				coroutines.ForEach(c => { if (c.owner == mb) c.done = true; });
				if (mb.live)
				{
					mb.live = false;
					CallMethod(mb, "OnDisable", null, false);
				}
				return;
			}
			if (!mb.awoken)
			{
				mb.awoken = true;
				CallMethod(mb, "Awake", null, false);
				if (!go.activeInHierarchy || mb.destroyed) return;
			}
			if (mb.enabled && !mb.live)
			{
				mb.live = true;
				CallMethod(mb, "OnEnable", null, false);
			}
			else if (!mb.enabled && mb.live)
			{
				mb.live = false;
				CallMethod(mb, "OnDisable", null, false);
			}
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in Live<MonoBehaviour>())
			{
				if (!mb.live || mb.started || mb.destroyed) continue;
				mb.started = true;
				if (CallMethod(mb, "Start", null, false) is IEnumerator routine) StartCoroutine(mb, routine, null);
			}
		}

		static void RunAll(string method)
		{
			foreach (MonoBehaviour mb in Live<MonoBehaviour>())
			{
				if (mb.live && mb.started && !mb.destroyed && mb.gameObject.activeInHierarchy) CallMethod(mb, method, null, false);
			}
		}

		/// <summary>Invokes run on scaled time, so they wait while timeScale is 0; a short repeat catches up.</summary>
		static void RunInvokes()
		{
			for (int guard = 0; guard < 10000; guard++)
			{
				Invocation next = null;
				foreach (Invocation i in invokes)
				{
					if (!i.cancelled && i.due <= time + 1e-6 && (next == null || i.due < next.due)) next = i;
				}
				if (next == null) break;
				if (next.repeat > 0) next.due += next.repeat;
				else next.cancelled = true;
				if (next.owner.destroyed) next.cancelled = true;
				else CallMethod(next.owner, next.method, null, false);
			}
			invokes.RemoveAll(i => i.cancelled);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext())
				{
					c.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				c.done = true;
				return;
			}
			c.current = c.routine.Current;
			c.frame = frame;
			if (c.current is WaitForSeconds wait) c.until = time + wait.seconds;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
				{
					c.done = true;
					continue;
				}
				bool ready = frame > c.frame;
				if (c.current is WaitForSeconds) ready &= time >= c.until - 1e-6;
				else if (c.current is WWW www) ready &= www.isDone;
				else if (c.current is Coroutine inner) ready &= inner.done;
				if (ready) Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		/// <summary>
		/// SendMessage and BroadcastMessage: every script method of that name, public or private, with no
		/// parameter or one that takes the value as it is (an int is no float), on active objects only.
		/// </summary>
		internal static void Message(GameObject go, string method, object value, bool hasValue, SendMessageOptions options, bool broadcast)
		{
			bool answered = false;
			foreach (GameObject target in broadcast ? Tree(go).ToArray() : new[] { go })
			{
				if (!target.activeInHierarchy) continue;
				foreach (Component c in target.components.ToArray())
				{
					if (c is MonoBehaviour mb && !mb.destroyed && Find(mb.GetType(), method, value, hasValue) != null)
					{
						answered = true;
						CallMethod(mb, method, value, hasValue);
					}
				}
			}
			if (!answered && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + method + " has no receiver!");
			}
		}

		static MethodInfo Find(Type type, string method, object value, bool hasValue)
		{
			string key = type.FullName + "." + method;
			if (!methods.TryGetValue(key, out MethodInfo[] found))
			{
				List<MethodInfo> all = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					all.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == method && m.GetParameters().Length <= 1));
				}
				methods[key] = found = all.ToArray();
			}
			if (hasValue)
			{
				foreach (MethodInfo m in found)
				{
					if (m.GetParameters().Length == 1 && Takes(m.GetParameters()[0].ParameterType, value)) return m;
				}
			}
			return found.FirstOrDefault(m => m.GetParameters().Length == 0);
		}

		static bool Takes(Type parameter, object value)
		{
			return value == null ? !parameter.IsValueType : parameter.IsInstanceOfType(value);
		}

		/// <summary>Calls a script method by name; an exception is logged and the game goes on, as in Unity.</summary>
		internal static object CallMethod(MonoBehaviour mb, string method, object value, bool hasValue)
		{
			MethodInfo m = Find(mb.GetType(), method, value, hasValue);
			if (m == null) return null;
			object[] args = m.GetParameters().Length == 1 ? new[] { value } : new object[0];
			try
			{
				return m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				foreach (GameObject inner in Tree(go).Reverse().ToArray())
				{
					foreach (Component c in inner.components.ToArray()) DestroyComponent(c, true);
					inner.destroyed = true;
					objects.Remove(inner);
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			}
			else if (obj is Component c && !(obj is Transform))
			{
				DestroyComponent(c, false);
			}
		}

		static void DestroyComponent(Component c, bool withObject)
		{
			if (c is MonoBehaviour mb && mb.live)
			{
				mb.live = false;
				CallMethod(mb, "OnDisable", null, false);
			}
			c.destroyed = true;
			if (!withObject) c.gameObject.components.Remove(c);
			invokes.ForEach(i => { if (i.owner == c) i.cancelled = true; });
			coroutines.ForEach(r => { if (r.owner == c) r.done = true; });
		}

		/// <summary>
		/// Like Unity's serializer, a new script's public string fields start empty, arrays empty and lists
		/// empty rather than null.
		/// </summary>
		internal static void SerializerDefaults(Component c)
		{
			if (!(c is MonoBehaviour)) return;
			foreach (FieldInfo f in Serialized(c.GetType()))
			{
				if (f.GetValue(c) != null) continue;
				if (f.FieldType == typeof(string)) f.SetValue(c, string.Empty);
				else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
			}
		}

		static IEnumerable<FieldInfo> Serialized(Type type)
		{
			for (Type t = type; t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) yield return f;
				}
			}
		}

		/// <summary>
		/// Instantiate: copies the whole hierarchy with its components and their serialized fields;
		/// references into the original point into the copy. The copy then wakes like a loaded scene.
		/// </summary>
		internal static Object Clone(Object original, Tuple<Vector3, Quaternion> place)
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			BeginDefer();
			GameObject copy = Copy(source, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = place == null ? source.transform.position : place.Item1;
			if (place != null) copy.transform.rotation = place.Item2;
			foreach (KeyValuePair<Object, Object> pair in map.ToArray())
			{
				if (!(pair.Value is Component c) || c is Transform) continue;
				foreach (FieldInfo f in Serialized(c.GetType())) f.SetValue(c, Remap(f.GetValue(pair.Key), map));
			}
			EndDefer();
			return map[original];
		}

		static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer, self = source.self };
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component made = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(made);
				map[c] = made;
			}
			foreach (Transform child in source.transform.children)
			{
				Transform made = Copy(child.gameObject, map).transform;
				made.parent = go.transform;
				made.localPosition = child.localPosition;
			}
			return go;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}
	}
}

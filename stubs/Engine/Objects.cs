// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, transforms, messages,
// invokes and coroutines. The work behind them (lifecycle, time, scenes) is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's object model: objects turn false and equal null once destroyed, game
	/// objects hold components, transforms form trees, and messages, invokes and coroutines are
	/// queued. Lifecycle, timing and scene work is handed to Host, which every creation,
	/// activation, enable and parent change notifies.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public class Object
	{
		string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>A destroyed object is false and equals null, as in Unity.</summary>
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aGone = !a, bGone = !b;
			if (aGone || bGone)
			{
				return aGone && bGone;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original) { return Host.Clone(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Host.Clone(original, Tuple.Create(position, rotation)); }

		/// <summary>Removed at the end of the frame.</summary>
		public static void Destroy(Object obj) { if (obj) Host.destroyQueue.Add(obj); }
		public static void DestroyImmediate(Object obj) { Host.DestroyNow(obj); }

		/// <summary>A component marks its game object; the whole root then survives scene loads.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component).gameObject;
			// Unity applies DontDestroyOnLoad only to root objects and warns for a child; this
			// stub instead marks the child's root, so the whole tree is kept.
			go.transform.root.gameObject.keep = true;
		}

		/// <summary>Components on active objects.</summary>
		public static T[] FindObjectsOfType<T>() where T : Component { return Host.Live<T>().ToArray(); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Host.objects)
			{
				if (go.activeInHierarchy)
				{
					Component found = go.GetComponent(type);
					if (found) return found;
				}
			}
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool self = true, asset, keep;
		internal readonly long serial = Host.nextSerial++;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			Host.objects.Add(this);
			transform = new Transform();
			Attach(transform);
		}

		public bool activeSelf { get { return self; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!self || destroyed) return false;
				Transform parent = transform.parent;
				return parent == null ? !asset : parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (self == value) return;
			self = value;
			Host.SyncTree(this);
		}

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent needs in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (!GetComponent(needs.m_Type0)) AddComponent(needs.m_Type0);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Host.SerializerDefaults(c);
			Attach(c);
			if (c is Behaviour b) Host.Sync(b);
			return c;
		}

		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		/// <summary>Only active objects are searched, this one first, then its children depth first.</summary>
		public Component GetComponentInChildren(Type type)
		{
			foreach (GameObject go in Host.Tree(this))
			{
				Component found = go.activeInHierarchy ? go.GetComponent(type) : null;
				if (found) return found;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Host.Tree(this))
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					if (!c.destroyed && c is T t) found.Add(t);
				}
			}
			return found.ToArray();
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Host.Message(this, methodName, value, value != null, options, false);
		}

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Host.Message(this, methodName, value, value != null, options, true);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options) { Host.Message(this, methodName, null, false, options, true); }

		/// <summary>The first active object of that name.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Host.objects)
			{
				// The name is compared whole here. Unity reads a name containing slashes as a path
				// through the hierarchy.
				if (go.name == name && go.activeInHierarchy) return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentInChildren(typeof(T)) as T; }
		public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return owner.GetComponentsInChildren<T>(); }

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { owner.BroadcastMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { owner.BroadcastMessage(methodName, options); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				Host.Sync(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;

		public bool useGUILayout { get; set; }

		public static void print(object message) { Debug.Log(message); }

		public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, due = Host.time + time, repeat = 0 }); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, due = Host.time + time, repeat = repeatRate });
		}

		public bool IsInvoking(string methodName) { return Host.invokes.Exists(i => i.owner == this && i.method == methodName && !i.cancelled); }
		public void CancelInvoke(string methodName) { Host.invokes.ForEach(i => { if (i.owner == this && i.method == methodName) i.cancelled = true; }); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }

		/// <summary>Started by name, the coroutine can be stopped by that name.</summary>
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			object routine = Host.CallMethod(this, methodName, value, value != null);
			return routine is IEnumerator e ? Host.StartCoroutine(this, e, methodName) : null;
		}

		public void StopCoroutine(string methodName) { Host.coroutines.ForEach(c => { if (c.owner == this && c.name == methodName) c.done = true; }); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal object current;
		internal long frame;
		internal double until;
		internal bool done;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// World position is the parent's world position plus the local one; the parent's rotation and scale
	/// are not applied to children.
	/// </summary>
	public sealed class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>
		/// This returns and sets the local rotation, unlike Unity, where rotation is the world
		/// rotation that includes every parent's rotation.
		/// </summary>
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		/// <summary>Setting it keeps the world position.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
				Host.SyncTree(gameObject);
			}
		}

		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// The Euler angles are added here, whereas Unity multiplies the local rotation by
		/// Quaternion.Euler(eulerAngles). The two agree only for a turn about a single axis.
		/// </summary>
		public void Rotate(Vector3 eulerAngles) { localEulerAngles = localEulerAngles + eulerAngles; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}

// Stand-in for the Unity engine's object model: Object (with Unity's null rules), GameObject,
// Component, Behaviour, MonoBehaviour and Transform. Lifecycle and frames are run by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName = string.Empty;
		internal bool destroyed;
		internal bool pendingDestroy;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn)
				return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		/// <summary>
		/// Compares references only, so a destroyed object is not Equal to null here, whereas
		/// Unity's Equals treats a destroyed object as equal to null, just as its == does.
		/// </summary>
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float delay) { Engine.Destroy(obj, delay); }
		public static void DontDestroyOnLoad(Object obj) { Engine.DontDestroyOnLoad(obj); }

		public static Object Instantiate(Object original) { return Engine.Instantiate(original, null); }
		/// <summary>
		/// The rotation argument is ignored in this stub, while Unity gives the copy that rotation.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, position); }

		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c)).ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isPrefab;
		internal bool persistent;
		bool active = true;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			AddInternal(new Transform());
			Engine.Register(this);
		}

		internal Component AddInternal(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy)
				Engine.ActiveChanged(this, !was);
		}

		public bool CompareTag(string t) { return tag == t; }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }

		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			Collect(this, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> found)
		{
			found.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf)
					Collect(child.gameObject, found);
		}

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = AddInternal((Component)Activator.CreateInstance(type));
			Engine.ComponentAdded(c);
			return c;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy)
				return;
			bool received = false;
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
				received |= Engine.Send(b, methodName, value == null ? null : new object[] { value });
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// Finds an active scene object by name, or by a path such as "Root/Child" ("/Root/Child"
		/// starts at a root).
		/// </summary>
		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject g in Engine.LiveObjects())
			{
				if (!g.activeInHierarchy || g.name != parts[parts.Length - 1])
					continue;
				Transform t = g.transform;
				int i = parts.Length - 1;
				while (i > 0 && t.parent != null && t.parent.name == parts[i - 1])
				{
					t = t.parent;
					i--;
				}
				if (i == 0 && (!rooted || t.parent == null))
					return g;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.LiveObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public bool CompareTag(string t) { return owner.tag == t; }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }

		public Renderer renderer { get { return owner.renderer; } }
		public Collider collider { get { return owner.collider; } }
		public Collider2D collider2D { get { return owner.collider2D; } }
		public Rigidbody2D rigidbody2D { get { return owner.rigidbody2D; } }

		/// <summary>
		/// Called on a fresh copy made by Instantiate, once every field has been copied.
		/// </summary>
		internal virtual void Cloned() { }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				Engine.EnabledChanged(this);
			}
		}
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingFor;
		internal float resumeTime;
		internal int startFrame;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool enableCalled;

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName)
		{
			IEnumerator routine = Engine.Call(this, methodName, null) as IEnumerator;
			return routine == null ? null : Engine.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 local;
		Vector3 scale = Vector3.one;

		public Vector3 localPosition { get { return local; } set { local = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }

		public Vector3 lossyScale { get { return parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale); } }

		public Vector3 position
		{
			get { return parentTransform == null ? local : parentTransform.TransformPoint(local); }
			set { local = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				Vector3 worldScale = lossyScale;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				bool was = gameObject.activeInHierarchy;
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
					if (value.gameObject.isPrefab)
						Engine.MarkPrefab(gameObject);
				}
				position = world;
				Vector3 parentScale = value == null ? Vector3.one : value.lossyScale;
				scale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
				if (was != gameObject.activeInHierarchy)
					Engine.ActiveChanged(gameObject, !was);
			}
		}

		static float Divide(float a, float b) { return b == 0 ? a : a / b; }

		/// <summary>
		/// Applies only position and lossy scale because this stub's Transform has no rotation,
		/// whereas Unity's TransformPoint also applies the rotation.
		/// </summary>
		public Vector3 TransformPoint(Vector3 p) { return position + Vector3.Scale(lossyScale, p); }

		/// <summary>
		/// Undoes only position and scale, with no rotation, unlike Unity's InverseTransformPoint.
		/// </summary>
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 d = p - position;
			return new Vector3(Divide(d.x, s.x), Divide(d.y, s.y), Divide(d.z, s.z));
		}

		public void Translate(Vector3 translation) { position = position + translation; }

		public int childCount { get { return children.Count(c => !c.destroyed); } }
		public Transform GetChild(int index) { return children.Where(c => !c.destroyed).ElementAt(index); }

		public void DetachChildren()
		{
			foreach (Transform child in children.ToArray())
				child.parent = null;
		}

		/// <summary>
		/// Looks among the children (active or not) by name, or down a path such as "A/B".
		/// </summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => !c.destroyed && c.name == part);
				if (t == null)
					return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return children.Where(c => !c.destroyed).ToList().GetEnumerator(); }
	}
}

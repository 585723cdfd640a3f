// Stand-in for the Unity engine (UnityEngine.dll): the object model. Not Unity's code; written from
// what the game's scripts call. Objects, components, activation, messages and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)]
	public class MultilineAttribute : Attribute { }

	public class Object
	{
		static int nextId = 1;
		internal int id = nextId++;
		internal bool destroyed;
		string objectName = string.Empty;

		// A component's name is its GameObject's.
		public string name
		{
			get { return this is Component c && c.gameObjectValue != null ? c.gameObjectValue.objectName : objectName; }
			set
			{
				if (this is Component c && c.gameObjectValue != null) c.gameObjectValue.objectName = value;
				else objectName = value;
			}
		}

		public int GetInstanceID() { return id; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			return Cloner.Clone(original, source.transform.position, source.transform.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, position, rotation);
		}

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (obj != null) Engine.pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		public static void DestroyImmediate(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go) go.Kill();
			else if (obj is Component c) c.gameObject.RemoveComponent(c);
			else obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.transform.root.gameObject.keep = true;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool keep;
		internal bool prefab;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			Add(typeof(Transform));
			Engine.objects.Add(this);
		}
		internal GameObject(string name, bool bare) { this.name = name; }

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy { get { return activeSelfValue && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		// The host's way to build: the new script wakes at the start of the next frame, its fields set by then.
		public T AddComponent<T>() where T : Component { return (T)Add(typeof(T)); }

		/// <summary>
		/// Unlike Unity, which runs Awake and OnEnable on an active object inside AddComponent,
		/// this only creates and attaches the component.
		/// </summary>
		internal Component Add(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (c is RectTransform rect && components[0].GetType() == typeof(Transform))
			{
				Transform old = (Transform)components[0];
				components.RemoveAt(0);
				components.Remove(c);
				components.Insert(0, c);
				rect.localPosition = old.localPosition;
				rect.localRotation = old.localRotation;
				rect.localScale = old.localScale;
				rect.children = old.children;
				foreach (Transform child in rect.children) child.parentValue = rect;
				if (old.parentValue != null)
				{
					rect.parentValue = old.parentValue;
					rect.parentValue.children[rect.parentValue.children.IndexOf(old)] = rect;
				}
			}
			return c;
		}

		internal void RemoveComponent(Component c)
		{
			// Only OnDisable is sent here; Unity also sends OnDestroy to a script that is
			// destroyed.
			if (c is Behaviour b && b.awoken && b.enabled && activeInHierarchy) Messages.Invoke(b, "OnDisable", null);
			components.Remove(c);
			c.destroyed = true;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (c.GetType().Name == type) return c;
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			foreach (GameObject go in transform.Subtree())
				if (go.activeInHierarchy && go.GetComponent<T>() is T found) return found;
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in transform.Subtree())
				if (go.activeInHierarchy)
					foreach (Component c in go.components) if (c is T t) found.Add(t);
			return found.ToArray();
		}

		public void SetActive(bool value)
		{
			Engine.ChangeActivation(this, () => activeSelfValue = value);
		}

		public void SetActiveRecursively(bool value)
		{
			Engine.ChangeActivation(this, () => { foreach (GameObject go in transform.Subtree()) go.activeSelfValue = value; });
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !c.destroyed) received |= Messages.Invoke(mb, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			foreach (GameObject go in transform.Subtree())
				if (go.activeInHierarchy) go.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>
		/// Only a whole name matches here; Unity also accepts a hierarchy path such as
		/// "Parent/Child".
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

		internal void Kill()
		{
			if (destroyed) return;
			Engine.ChangeActivation(this, () => activeSelfValue = false);
			foreach (GameObject go in transform.Subtree())
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
				Engine.objects.Remove(go);
			}
			if (transform.parentValue != null) transform.parentValue.children.Remove(transform);
		}
	}

	public class Component : Object
	{
		internal GameObject gameObjectValue;
		public GameObject gameObject { get { return gameObjectValue; } internal set { gameObjectValue = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }

		// Called on the clone after its fields were copied from the original.
		internal virtual void AfterClone() { }
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;
		internal bool awoken;
		internal bool started;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				if (awoken && gameObject.activeInHierarchy) Messages.Invoke(this, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName);
			object routine = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return Engine.StartCoroutine(this, (IEnumerator)routine, methodName);
		}
		public void StopCoroutine(string methodName) { Engine.coroutines.ForEach(c => { if (c.owner == this && c.methodName == methodName) c.done = true; }); }
		public void StopAllCoroutines() { Engine.coroutines.ForEach(c => { if (c.owner == this) c.done = true; }); }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal object wait;
		internal int readyFrame;
		internal float resumeAt;
	}

	public class WaitForEndOfFrame { }
	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.log.Add(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Log("Error: " + message); }
	}

	// Finds a script's message by name on its class or any base class, private ones too.
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Find(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length > found.GetParameters().Length)) found = m;
				if (found != null) break;
			}
			cache[(type, name)] = found;
			return found;
		}

		internal static bool Invoke(Behaviour target, string name, object value)
		{
			if (!(target is MonoBehaviour)) return false;
			MethodInfo m = Find(target.GetType(), name);
			if (m == null) return false;
			object result;
			try
			{
				result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			if (result is IEnumerator routine) Engine.StartCoroutine((MonoBehaviour)target, routine, null);
			return true;
		}
	}
}

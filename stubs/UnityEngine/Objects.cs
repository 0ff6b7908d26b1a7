// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
// Objects live in one scene (EngineLoop); messages such as Awake or Update are found by name, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string mName;

		/// <summary>A component's name is its object's.</summary>
		public string name
		{
			get { Component c = this as Component; return c != null ? c.gameObject.name : mName; }
			set { Component c = this as Component; if (c != null) c.gameObject.name = value; else mName = value; }
		}

		/// <summary>False for null and for a destroyed object.</summary>
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		/// <summary>Destroys the object (a GameObject with its children) at the end of the frame.</summary>
		public static void Destroy(Object o) { EngineLoop.Destroy(o); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = GameObject.Copy(source);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.active = true;
			return original is GameObject ? copy : (Object)copy.GetComponent(original.GetType());
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;

		/// <summary>A disabled behaviour gets no frame messages; OnEnable and OnDisable follow the change.</summary>
		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (gameObject != null && gameObject.active && awoken)
					EngineLoop.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}

		internal bool awoken;
		internal bool started;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine to its end at once; nested routines run in place.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			while (routine.MoveNext())
			{
				IEnumerator inner = routine.Current as IEnumerator;
				if (inner != null) StartCoroutine(inner);
			}
			return new Coroutine();
		}
	}

	public class Coroutine
	{
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool mActive = true;
		public string tag = "Untagged";

		/// <summary>A new object is active and already in the scene.</summary>
		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			EngineLoop.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		/// <summary>The object's own flag: an inactive object gets no messages, its children keep their own flags.</summary>
		public bool active
		{
			get { return mActive; }
			set
			{
				if (mActive == value) return;
				mActive = value;
				if (value) Activate();
				else
					foreach (Component c in components.ToArray())
					{
						Behaviour b = c as Behaviour;
						if (b != null && b.awoken && b.enabled) EngineLoop.Call(b, "OnDisable");
					}
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.SetActiveRecursively(state);
		}

		/// <summary>Wakes each script not yet awake and enables the enabled ones.</summary>
		internal void Activate()
		{
			if (!mActive || destroyed) return;
			foreach (Component c in components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b != null && !b.destroyed) Wake(b);
			}
		}

		/// <summary>Awake once, then OnEnable if the script is enabled and its object still active.</summary>
		void Wake(Behaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				EngineLoop.Call(b, "Awake");
			}
			if (b.enabled && mActive) EngineLoop.Call(b, "OnEnable");
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>Adds the component (and first the components it requires), waking it on an active object.</summary>
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			EngineLoop.FillSerialized(c, 0);
			components.Add(c);
			Behaviour b = c as Behaviour;
			if (b != null && mActive) Wake(b);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>The object's own components, then its children's, depth first in child order.</summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found) where T : Component
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T) found.Add((T)c);
			foreach (Transform child in transform.children)
				child.gameObject.Collect(found);
		}

		/// <summary>Calls the method on every script of an active object, with the value or, where it takes none, without.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (!mActive || destroyed) return;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) EngineLoop.Call(c, methodName, value);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in EngineLoop.objects)
				if (go.mActive && !go.destroyed && go.tag == tag) found.Add(go);
			return found.ToArray();
		}

		/// <summary>Copies the object, its components' public fields and its children; the copy is inactive until the caller
		/// activates it, its children keep the source's flags.</summary>
		internal static GameObject Copy(GameObject source)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component c = pair.Value as Component;
				if (c == null || c is Transform) continue;
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					object v = f.GetValue(pair.Key);
					Object o = v as Object;
					Object mapped;
					if (o != null && map.TryGetValue(o, out mapped)) v = mapped;
					f.SetValue(c, v);
				}
			}
			foreach (Object o in map.Values)
				if (o != copy && o is GameObject) ((GameObject)o).Activate();
			return copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.mActive = false;
			copy.tag = source.tag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = copy;
				Behaviour b = c as Behaviour;
				if (b != null) ((Behaviour)n).enabled = b.enabled;
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, copy.transform, map).mActive = child.gameObject.mActive;
			return copy;
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform mParent;
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return mParent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (mParent != null) mParent.children.Remove(this);
				mParent = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Transform root { get { return mParent == null ? this : mParent.root; } }

		public Vector3 position
		{
			get { return mParent == null ? localPosition : mParent.position + mParent.rotation * localPosition; }
			set { localPosition = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * (value - mParent.position); }
		}

		public Quaternion rotation
		{
			get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
			set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
	}
}

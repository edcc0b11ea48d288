// Stand-in for the Unity engine (which cannot be had here): objects, components and the
// MonoBehaviour lifecycle, with only the members the game calls. Host.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if(an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && IsNull(this);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			// Gives the bare name; Unity's ToString adds the type in parentheses after the name.
			return name;
		}

		public static void Destroy(Object obj)
		{
			Host.Destroy(obj);
		}

		/// <summary>
		/// Any object is marked to be kept here, including a child; Unity keeps only root
		/// GameObjects and warns otherwise.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			if(go != null) go.keepOnLoad = true;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static Object Instantiate(Object original)
		{
			if(original is GameObject go) return Host.Clone(go);
			if(original is Component c)
			{
				int index = c.gameObject.components.IndexOf(c);
				return Host.Clone(c.gameObject).components[index];
			}
			// Only GameObjects and Components can be copied here; Unity's Instantiate also copies
			// other objects, such as a Material.
			throw new ArgumentException("Instantiate needs a GameObject or a Component");
		}

		/// <summary>
		/// The rotation argument is ignored and only the position is set; Unity applies both.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Instantiate(original);
			GameObject go = clone is Component c ? c.gameObject : (GameObject)clone;
			go.transform.position = position;
			return clone;
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool active = true;
		[NonSerialized] internal bool isAsset;
		[NonSerialized] internal bool keepOnLoad;
		[NonSerialized] Transform root;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool dormant)
		{
			this.name = name;
			root = new Transform();
			Attach(root);
			if(!dormant) Host.Register(this);
		}

		public Transform transform
		{
			get { return root; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if(destroyed || !active) return false;
				Transform p = root.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if(active == value) return;
			bool was = activeInHierarchy;
			active = value;
			Host.ActiveChanged(this, was);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			if(type == typeof(RectTransform) || type == typeof(Transform))
			{
				if(type == typeof(RectTransform) && !(root is RectTransform)) ReplaceTransform(new RectTransform());
				return root;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if(!isAsset && activeInHierarchy) Host.Wake(c);
			return c;
		}

		void ReplaceTransform(RectTransform rt)
		{
			Transform old = root;
			rt.go = this;
			rt.CopyFrom(old);
			components[components.IndexOf(old)] = rt;
			root = rt;
			rt.parentTransform = old.parentTransform;
			if(old.parentTransform != null) old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = rt;
			rt.children = old.children;
			foreach(Transform child in rt.children) child.parentTransform = rt;
		}

		public T GetComponent<T>()
		{
			foreach(Component c in components)
			{
				if(c is T t && !c.destroyed) return t;
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		}

		public T[] GetComponents<T>()
		{
			return components.Where(c => !c.destroyed).OfType<T>().ToArray();
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value)
		{
			if(!activeInHierarchy) return;
			bool received = false;
			foreach(Component c in components.ToList())
			{
				if(c is MonoBehaviour && Host.Invoke(c, methodName, value)) received = true;
			}
			if(!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			return Host.Find(name);
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;

		public GameObject gameObject
		{
			get { return go; }
		}

		public Transform transform
		{
			get { return go.transform; }
		}

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		public T GetComponent<T>()
		{
			return go.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return go.GetComponent(type);
		}

		public void SendMessage(string methodName, object value = null)
		{
			go.SendMessage(methodName, value);
		}

		/// <summary>Per-frame work the engine itself does for a component (audio, animation).</summary>
		internal virtual void EngineUpdate(float deltaTime) { }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if(isEnabled == value) return;
				isEnabled = value;
				if(awoken && go != null && go.activeInHierarchy) Host.Invoke(this, value ? "OnEnable" : "OnDisable", null);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return isEnabled && go != null && go.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Host.StartCoroutine(this, routine);
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal int resumeFrame;
		internal int endOfFrame = -1;
		internal float resumeTime = -1;
		internal Coroutine waitingOn;
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}

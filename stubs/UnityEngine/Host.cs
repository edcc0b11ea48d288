// Stand-in for the Unity player loop: the one static entry a host program uses to run frames
// (Frame), send pause and quit, and clear the scene. Messages such as Awake, Start and Update are
// found by name, private ones too, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		static List<GameObject> objects = new List<GameObject>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static bool inFrame;
		static bool inEndOfFrame;

		/// <summary>Exceptions thrown by game code; Unity logs them and goes on with the frame.</summary>
		public static List<Exception> Exceptions = new List<Exception>();

		public static int FrameCount { get; private set; }

		public static IEnumerable<GameObject> Objects
		{
			get { return objects.Where(o => !o.destroyed); }
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		/// <summary>Runs one frame: Start where due, Update, coroutines, engine work, end of frame.</summary>
		public static void Frame(float deltaTime)
		{
			inFrame = true;
			FrameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach(Behaviour b in LiveBehaviours())
			{
				if(b.awoken && !b.started && b.isActiveAndEnabled)
				{
					b.started = true;
					Call(b, "Start", null);
				}
			}
			foreach(Behaviour b in LiveBehaviours())
			{
				// No LateUpdate or FixedUpdate message is sent in this stub, while Unity's player
				// loop sends LateUpdate after each Update pass and FixedUpdate on its physics
				// steps.
				if(b.started && b.isActiveAndEnabled) Call(b, "Update", null);
			}
			foreach(Coroutine co in coroutines.ToList())
			{
				if(co.done) continue;
				if(!OwnerAlive(co)) { co.done = true; continue; }
				if(co.endOfFrame >= 0) continue;
				bool due = co.waitingOn != null ? co.waitingOn.done
					: co.resumeTime >= 0 ? Time.time >= co.resumeTime
					: FrameCount >= co.resumeFrame;
				if(due) Step(co);
			}
			foreach(GameObject go in objects.ToList())
			{
				if(!go.activeInHierarchy) continue;
				foreach(Component c in go.components.ToList()) c.EngineUpdate(deltaTime);
			}
			foreach(Behaviour b in LiveBehaviours())
			{
				// OnGUI is called once per frame here, whereas Unity calls it once for each GUI
				// event, so usually more than once a frame.
				if(b.started && b.isActiveAndEnabled) Call(b, "OnGUI", null);
			}
			inEndOfFrame = true;
			foreach(Coroutine co in coroutines.ToList())
			{
				if(co.done || co.endOfFrame < 0 || co.endOfFrame > FrameCount) continue;
				if(!OwnerAlive(co)) { co.done = true; continue; }
				co.endOfFrame = -1;
				Step(co);
			}
			inEndOfFrame = false;
			coroutines.RemoveAll(c => c.done);
			Input.EndFrame();
			inFrame = false;
		}

		/// <summary>Sends OnApplicationPause(paused) to every active script.</summary>
		public static void Pause(bool paused)
		{
			foreach(Behaviour b in LiveBehaviours()) Call(b, "OnApplicationPause", paused);
		}

		/// <summary>Sends OnApplicationQuit to every active script.</summary>
		public static void Quit()
		{
			foreach(Behaviour b in LiveBehaviours()) Call(b, "OnApplicationQuit", null);
		}

		internal static void Unload()
		{
			foreach(GameObject go in objects.ToList())
			{
				if(!go.keepOnLoad && !go.destroyed && go.transform.parent == null) Destroy(go);
			}
			coroutines.RemoveAll(c => c.owner == null || c.owner.destroyed);
		}

		/// <summary>Destroys every object and drops every coroutine, as a fresh start of the player would.</summary>
		public static void Reset()
		{
			foreach(GameObject go in objects.ToList())
			{
				go.destroyed = true;
				foreach(Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			coroutines.Clear();
			Exceptions.Clear();
			Resources.Clear();
			Input.EndFrame();
			Time.time = 0;
			Time.deltaTime = 0;
			FrameCount = 0;
		}

		static List<Behaviour> LiveBehaviours()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach(GameObject go in objects.ToList())
			{
				if(!go.activeInHierarchy) continue;
				foreach(Component c in go.components)
				{
					if(c is Behaviour b && !b.destroyed) list.Add(b);
				}
			}
			return list;
		}

		static bool OwnerAlive(Coroutine co)
		{
			return co.owner != null && co.owner.gameObject != null && co.owner.gameObject.activeInHierarchy;
		}

		internal static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			foreach(GameObject go in objects)
			{
				if(go.destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.transform;
				bool match = true;
				for(int i = parts.Length - 2; i >= 0 && match; i--)
				{
					t = t.parent;
					match = t != null && t.name == parts[i];
				}
				if(match) return go;
			}
			return null;
		}

		// ---- lifecycle ----

		internal static void Wake(Component c)
		{
			if(!(c is Behaviour b) || b.awoken) return;
			b.awoken = true;
			Call(b, "Awake", null);
			if(b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable", null);
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if(go.isAsset) return;
			bool now = go.activeInHierarchy;
			if(now == wasActive) return;
			foreach(GameObject o in Tree(go))
			{
				if(o.active || o == go) Toggle(o, now);
			}
		}

		static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach(Transform child in go.transform.children.ToList())
			{
				if(!child.gameObject.active) continue;
				foreach(GameObject o in Tree(child.gameObject)) yield return o;
			}
		}

		static void Toggle(GameObject o, bool now)
		{
			foreach(Component c in o.components.ToList())
			{
				if(!(c is Behaviour b) || b.destroyed) continue;
				if(now)
				{
					if(!b.awoken) Wake(b);
					else if(b.enabled) Call(b, "OnEnable", null);
				}
				else if(b.awoken && b.enabled)
				{
					Call(b, "OnDisable", null);
				}
			}
		}

		/// <summary>
		/// Destruction takes effect at once in this stub, while Unity's Object.Destroy puts it off
		/// until after the current Update loop.
		/// </summary>
		internal static void Destroy(Object obj)
		{
			if(ReferenceEquals(obj, null) || obj.destroyed) return;
			if(obj is GameObject go)
			{
				if(go.isAsset) return;
				foreach(GameObject o in AllDescendants(go).ToList())
				{
					bool live = o.activeInHierarchy;
					foreach(Component c in o.components.ToList())
					{
						if(c is Behaviour b && b.awoken && live && b.enabled) Call(b, "OnDisable", null);
						if(c is Behaviour b2 && b2.awoken) Call(b2, "OnDestroy", null);
						c.destroyed = true;
					}
					o.destroyed = true;
					objects.Remove(o);
				}
				Transform p = go.transform.parent;
				if(p != null) p.children.Remove(go.transform);
			}
			else if(obj is Component comp)
			{
				if(comp is Transform) return;
				if(comp is Behaviour b && b.awoken && b.enabled && comp.gameObject.activeInHierarchy) Call(b, "OnDisable", null);
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
			}
			else
			{
				obj.destroyed = true;
			}
		}

		static IEnumerable<GameObject> AllDescendants(GameObject go)
		{
			yield return go;
			foreach(Transform child in go.transform.children.ToList())
			{
				foreach(GameObject o in AllDescendants(child.gameObject)) yield return o;
			}
		}

		// ---- messages ----

		static MethodInfo FindMethod(Type type, string name, int args)
		{
			var key = (type, name, args);
			if(methods.TryGetValue(key, out MethodInfo found)) return found;
			for(Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
				if(found != null) break;
			}
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a message if the component has it; false when it has none.</summary>
		internal static bool Invoke(Component c, string name, object value)
		{
			MethodInfo m = value == null ? FindMethod(c.GetType(), name, 0) : null;
			if(m == null) m = FindMethod(c.GetType(), name, 1);
			if(m == null) return false;
			object[] args = null;
			if(m.GetParameters().Length == 1)
			{
				Type wanted = m.GetParameters()[0].ParameterType;
				if(value != null && !wanted.IsInstanceOfType(value) && value is IConvertible)
				{
					try { value = Convert.ChangeType(value, wanted, System.Globalization.CultureInfo.InvariantCulture); }
					catch(Exception) { Debug.LogError(name + " takes a " + wanted.Name); return true; }
				}
				args = new object[] { value };
			}
			try
			{
				object result = m.Invoke(c, args);
				if(result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
			}
			catch(TargetInvocationException e)
			{
				Report(e.InnerException);
			}
			return true;
		}

		static void Call(Behaviour b, string name, object value)
		{
			if(!b.destroyed) Invoke(b, name, value);
		}

		static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.owner = owner;
			if(!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.waitingOn = null;
			co.resumeTime = -1;
			while(co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch(Exception e)
				{
					Report(e);
					co.stack.Clear();
					break;
				}
				if(!moved)
				{
					co.stack.Pop();
					continue;
				}
				object current = top.Current;
				if(current is IEnumerator nested)
				{
					co.stack.Push(nested);
					continue;
				}
				if(current is Coroutine other)
				{
					if(other.done) continue;
					co.waitingOn = other;
					return;
				}
				if(current is WaitForSeconds wait)
				{
					co.resumeTime = Time.time + wait.seconds;
					return;
				}
				if(current is WaitForEndOfFrame)
				{
					co.endOfFrame = inFrame && !inEndOfFrame ? FrameCount : FrameCount + 1;
					return;
				}
				co.resumeFrame = FrameCount + 1;
				return;
			}
			co.done = true;
			// A coroutine waiting on this one goes on at once, as in Unity.
			foreach(Coroutine waiting in coroutines.Where(c => c.waitingOn == co && !c.done).ToList())
				Step(waiting);
		}

		// ---- Instantiate ----

		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(original, map);
			copy.name = original.name + "(Clone)";
			foreach(KeyValuePair<Object, Object> pair in map)
			{
				if(pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			}
			foreach(GameObject o in AllDescendants(copy)) Register(o);
			if(copy.activeInHierarchy)
			{
				copy.active = false;
				copy.SetActive(true);
			}
			return copy;
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name, true);
			dst.active = src.active;
			map[src] = dst;
			if(src.transform is RectTransform) dst.AddComponent<RectTransform>();
			map[src.transform] = dst.transform;
			foreach(Component c in src.components)
			{
				if(c is Transform) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				dst.Attach(cc);
				map[c] = cc;
			}
			foreach(Transform child in src.transform.children)
			{
				GameObject cd = CloneTree(child.gameObject, map);
				cd.transform.parentTransform = dst.transform;
				dst.transform.children.Add(cd.transform);
			}
			return dst;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			Assembly engine = typeof(Object).Assembly;
			for(Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
					// Private fields of game classes are skipped here even when marked
					// SerializeField, though Unity's Instantiate copies those.
					if(!f.IsPublic && t.Assembly != engine) continue;
					object value = f.GetValue(from);
					if(value is Object o) { f.SetValue(to, map.TryGetValue(o, out Object m) ? m : o); continue; }
					if(value is Array array) { f.SetValue(to, CopyArray(array, map)); continue; }
					if(value is IList list && f.FieldType.IsGenericType) { f.SetValue(to, CopyList(list, map)); continue; }
					// Any other reference value, such as an instance of a Serializable class,
					// keeps what the copy's constructor gave it, whereas Unity copies such fields
					// by value; delegates are copied here, though Unity does not serialize them.
					if(value == null || f.FieldType.IsValueType || value is string || f.FieldType.IsSubclassOf(typeof(Delegate))) f.SetValue(to, value);
				}
			}
		}

		static Array CopyArray(Array array, Dictionary<Object, Object> map)
		{
			Array copy = (Array)array.Clone();
			for(int i = 0; i < copy.Length; i++)
			{
				if(copy.GetValue(i) is Object o && map.TryGetValue(o, out Object m)) copy.SetValue(m, i);
			}
			return copy;
		}

		static IList CopyList(IList list, Dictionary<Object, Object> map)
		{
			IList copy = (IList)Activator.CreateInstance(list.GetType());
			foreach(object item in list) copy.Add(item is Object o && map.TryGetValue(o, out Object m) ? m : item);
			return copy;
		}

		internal static void MakeAsset(GameObject go)
		{
			foreach(GameObject o in AllDescendants(go))
			{
				o.isAsset = true;
				objects.Remove(o);
			}
			Transform p = go.transform.parent;
			if(p != null) p.children.Remove(go.transform);
			go.transform.parentTransform = null;
		}
	}
}

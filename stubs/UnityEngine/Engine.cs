// Stand-in for the engine's own part: the frame loop, messages, coroutines, Instantiate and
// Destroy. The public members are the host-side calls that the example and the tests use in
// place of the engine's player loop, scene loader and editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		internal static int frame;

		/// <summary>(host) Runs one frame: Start, Update, coroutines, OnGUI, then the frame's destroys.</summary>
		public static void Step(float deltaTime)
		{
			frame++;
			Time.deltaTime = deltaTime;
			Time.now += deltaTime;
			foreach (MonoBehaviour b in Running(false))
			{
				if (b.started || !b.enabled || !b.gameObject.activeInHierarchy) continue;
				b.started = true;
				object result = Call(b, "Start", null);
				if (result is IEnumerator) StartCoroutine(b, (IEnumerator)result);
			}
			// Each frame sends only Start, Update and OnGUI, and resumes coroutines after Update.
			// Unity's loop also has FixedUpdate and LateUpdate, which no script receives here.
			Each("Update");
			foreach (Coroutine c in coroutines.ToArray()) if (c.Ready()) Resume(c);
			Each("OnGUI");
			Object[] queue = destroyQueue.ToArray();
			destroyQueue.Clear();
			foreach (Object o in queue) Remove(o);
		}

		/// <summary>(host) Destroys every object at once, as a new scene does.</summary>
		public static void Clear()
		{
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) Remove(go);
			objects.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
		}

		/// <summary>(host) Sets a serialized field by name, as the scene loader does.</summary>
		public static void SetField(object target, string fieldName, object value)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(fieldName, Members);
				if (f != null) { f.SetValue(target, value); return; }
			}
			throw new MissingFieldException(target.GetType().Name, fieldName);
		}

		/// <summary>(host) Moves the pointer and holds or releases its button 0.</summary>
		public static void Pointer(Vector3 position, bool held)
		{
			Input.mousePosition = position;
			Input.held = held;
		}

		/// <summary>(host) Sends OnApplicationPause to every script, as the device does.</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in Running(false)) Call(b, "OnApplicationPause", paused);
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour b in Running(true))
			{
				if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, message, null);
			}
		}

		static List<MonoBehaviour> Running(bool startedOnly)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && !b.destroyed && b.enabled && (b.started || !startedOnly)) list.Add(b);
				}
			}
			return list;
		}

		static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo candidate in t.GetMethods(Members))
				{
					if (candidate.Name == name && candidate.GetParameters().Length <= 1) { m = candidate; break; }
				}
			}
			methods[key] = m;
			return m;
		}

		static object Call(Component target, string name, object value)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null) return null;
			try
			{
				return m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException);
				return null;
			}
		}

		internal static void SendMessage(GameObject go, string name, object value)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour) || Find(c.GetType(), name) == null) continue;
				received = true;
				Call(c, name, value);
			}
			if (!received) Debug.Log("SendMessage " + name + " has no receiver!");
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.gameObject = go;
			go.components.Add(c);
		}

		internal static void Activate(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null) return;
			if (!b.awoken)
			{
				b.awoken = true;
				if (b is MonoBehaviour) Call(b, "Awake", null);
			}
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) SetLive(b, true);
		}

		internal static void SetLive(Behaviour b, bool live)
		{
			if (b.live == live) return;
			b.live = live;
			if (b is MonoBehaviour) Call(b, live ? "OnEnable" : "OnDisable", null);
		}

		/// <summary>Runs Awake/OnEnable or OnDisable where the object's active state in the hierarchy changed.</summary>
		internal static void Refresh(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			foreach (Component c in go.components.ToArray())
			{
				if (now) Activate(c);
				else if (c is Behaviour) SetLive((Behaviour)c, false);
			}
			foreach (Transform child in go.transform) if (child.gameObject.activeSelf) Refresh(child.gameObject, wasActive);
		}

		internal static void Destroy(Object o)
		{
			if (o != null && !destroyQueue.Contains(o)) destroyQueue.Add(o);
		}

		static void Remove(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go == null)
			{
				Component c = (Component)o;
				Retire(c);
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform) Remove(child.gameObject);
			foreach (Component c in go.components.ToArray()) Retire(c);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			go.destroyed = true;
			objects.Remove(go);
		}

		static void Retire(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null)
			{
				SetLive(b, false);
				if (b.awoken && b is MonoBehaviour) Call(b, "OnDestroy", null);
			}
			c.destroyed = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine(owner, routine);
			coroutines.Add(c);
			Resume(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines.ToArray()) if (c.owner == owner) Finish(c);
		}

		static void Resume(Coroutine c)
		{
			if (c.done) return;
			if (c.owner.destroyed) { Finish(c); return; }
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.Log(e); more = false; }
			if (!more) { Finish(c); return; }
			c.waiting = c.routine.Current;
			c.since = frame;
			WaitForSeconds w = c.waiting as WaitForSeconds;
			if (w != null) w.until = Time.now + w.seconds;
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			c.endFrame = frame;
			coroutines.Remove(c);
		}

		/// <summary>
		/// Copies a GameObject (or a component's GameObject) with its children and components.
		/// Serialized fields are copied; references into the copied tree point at the copies.
		/// </summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			Component asComponent = original as Component;
			GameObject source = asComponent != null ? asComponent.gameObject : (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CopyTree(source, null, map);
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
			{
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			if (position.HasValue)
			{
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation;
			}
			// The root copy is always made active. Unity's Instantiate gives the copy the
			// original's own active state, so there an inactive original gives an inactive clone.
			copy.active = true;
			Refresh(copy, false);
			return asComponent != null ? (Object)map[asComponent] : copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
			copy.active = false;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.rotation = source.transform.rotation;
			if (parent != null) copy.transform.parent = parent;
			copy.transform.localPosition = parent == null ? source.transform.position : source.transform.localPosition;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(copy, cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform) CopyTree(child.gameObject, copy.transform, map);
			if (parent != null) copy.active = source.activeSelf;
			return copy;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Members))
				{
					if (t == typeof(Behaviour) && f.Name != "isEnabled") continue;
					if (engineType || t.Assembly == typeof(Engine).Assembly || Serialized(f)) f.SetValue(to, Copy(f.GetValue(from), map));
				}
			}
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized) return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(IDictionary).IsAssignableFrom(f.FieldType)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static object Copy(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
			if (map.TryGetValue(value, out mapped)) return mapped;
			if (value is Object || value is Delegate) return value;
			Type type = value.GetType();
			if (type.IsArray)
			{
				Array source = (Array)value;
				Array array = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++) array.SetValue(Copy(source.GetValue(i), map), i);
				return array;
			}
			if (value is IList)
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) list.Add(Copy(item, map));
				return list;
			}
			if (value is IDictionary)
			{
				IDictionary dictionary = (IDictionary)Activator.CreateInstance(type);
				foreach (DictionaryEntry entry in (IDictionary)value) dictionary[entry.Key] = Copy(entry.Value, map);
				return dictionary;
			}
			// In a script's public or SerializeField field, an object of a class that is neither
			// marked Serializable nor in the assembly holding Engine is shared by the original and
			// the copy. Unity does not serialize such a field, so its clone keeps what its own
			// field initializer gave.
			if (type.IsValueType || !(type.IsSerializable || type.Assembly == typeof(Engine).Assembly)) return value;
			object copy = Activator.CreateInstance(type, true);
			map[value] = copy;
			CopyFields(value, copy, map);
			return copy;
		}
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal object waiting;
		internal int since, endFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Ready()
		{
			if (since >= Engine.frame) return false;
			WaitForSeconds w = waiting as WaitForSeconds;
			if (w != null) return Time.now >= w.until - 1e-5;
			Coroutine c = waiting as Coroutine;
			return c == null || (c.done && c.endFrame < Engine.frame);
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		internal double until;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}

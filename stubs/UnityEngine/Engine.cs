// Stands in for Unity's player loop: lifecycle, frames, time, coroutines, messages, Instantiate and the serializer's
// defaults, with the small host-side API (Host) that plays the part of the scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal string m_name;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_wait;
		internal int m_frame;
		internal double m_until;
		internal bool m_done;
	}

	public static class Time
	{
		internal static double s_time, s_fixedTime, s_realtime;
		internal static float s_deltaTime;
		internal static int s_frameCount;

		/// <summary>
		/// Always the frame's scaled time, even inside FixedUpdate. In Unity, Time.time read from
		/// FixedUpdate gives Time.fixedTime instead.
		/// </summary>
		public static float time { get { return (float)s_time; } }
		public static float deltaTime { get { return s_deltaTime; } }
		/// <summary>
		/// Not smoothed in this stub: it returns the same value as deltaTime, whereas Unity
		/// averages deltaTime over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return s_deltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float realtimeSinceStartup { get { return (float)s_realtime; } }
		public static float timeScale { get; set; } = 1f;
	}

	/// The host's part: what the engine and its scenes do around the scripts. Each frame advances a fixed real step.
	public static class Host
	{
		public const float Step = 0.02f;
		public static readonly List<string> Logs = new List<string>();
		public static readonly List<Exception> Exceptions = new List<Exception>();
		internal static readonly List<GameObject> s_gameObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> s_objects = new List<Object>();
		static readonly List<Object> s_toDestroy = new List<Object>();
		internal static bool s_loadLevel;

		internal static void Register(Object o)
		{
			s_objects.Add(o);
		}

		/// Ends the current world: every object goes, time, input, screen, prefs and logs start anew.
		public static void Reset()
		{
			foreach (Object o in s_objects.ToArray())
			{
				o.m_destroyed = true;
			}
			s_objects.Clear();
			s_gameObjects.Clear();
			s_behaviours.Clear();
			s_toDestroy.Clear();
			Coroutines.s_all.Clear();
			s_loadLevel = false;
			Time.s_time = Time.s_fixedTime = Time.s_realtime = 0;
			Time.s_deltaTime = 0;
			Time.s_frameCount = 0;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			PlayerPrefs.DeleteAll();
			Input.Reset();
			Screen.SetResolution(800, 480, true);
			Application.Reset();
			Logs.Clear();
			Exceptions.Clear();
		}

		/// A root object held out of the scene, as a prefab: its scripts don't run; Instantiate gives a live clone.
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.m_prefab = true;
			return go;
		}

		public static void SetTouches(params Touch[] touches)
		{
			Input.s_touches = touches;
		}

		/// The mouse button or key counts as pressed down during the next frame only.
		public static void PressMouseButton(int button)
		{
			Input.s_mouseDown.Add(button);
		}

		public static void PressKey(KeyCode key)
		{
			Input.s_keysDown.Add(key);
		}

		public static void SetLanguage(SystemLanguage language)
		{
			Application.systemLanguage = language;
		}

		/// Adds a clip of the given length to the animation, as the scene's assets would.
		public static AnimationState AddClip(Animation animation, string name, float length)
		{
			AnimationClip clip = new AnimationClip();
			clip.m_length = length;
			animation.AddClip(clip, name);
			return animation[name];
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				Frame();
			}
		}

		/// Runs frames for the given real seconds.
		public static void RunSeconds(float seconds)
		{
			Frames((int)Math.Ceiling(seconds / Step - 1e-4));
		}

		/// Runs frames until the condition holds; false if it still fails after maxFrames.
		public static bool RunUntil(Func<bool> condition, int maxFrames = 100000)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition())
				{
					return true;
				}
				Frame();
			}
			return condition();
		}

		/// <summary>
		/// In Unity, deltaTime follows the real length of each frame; here every frame lasts
		/// exactly Step real seconds. For example, with timeScale 0.5, deltaTime is 0.01, so with
		/// fixedDeltaTime 0.02 one FixedUpdate runs every second frame. A script that is still
		/// waiting for Start also misses the FixedUpdate steps of its first frame, because they run
		/// before the Start pass below, while Unity calls Start ahead of the first FixedUpdate.
		/// </summary>
		public static void Frame()
		{
			Time.s_frameCount++;
			Time.s_realtime += Step;
			Time.s_deltaTime = Step * Time.timeScale;
			Time.s_time += Time.s_deltaTime;
			float delta = Time.s_deltaTime;
			while (Time.s_fixedTime + Time.fixedDeltaTime <= Time.s_time + 1e-7)
			{
				Time.s_fixedTime += Time.fixedDeltaTime;
				Time.s_deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate");
				Coroutines.Resume(c => c.m_wait is WaitForFixedUpdate);
			}
			Time.s_deltaTime = delta;
			foreach (MonoBehaviour b in s_behaviours.ToArray())
			{
				if (!b.m_started && b.m_onEnabled && b.enabled && b.gameObject.live)
				{
					b.m_started = true;
					IEnumerator routine = Messages.Call(b, "Start", null, false) as IEnumerator;
					if (routine != null)
					{
						b.StartCoroutine(routine);
					}
				}
			}
			Each("Update");
			Coroutines.Resume(c => c.m_frame < Time.s_frameCount && !(c.m_wait is WaitForFixedUpdate) && !(c.m_wait is WaitForEndOfFrame)
				&& (!(c.m_wait is WaitForSeconds) || Time.s_time >= c.m_until - 1e-7)
				&& (!(c.m_wait is Coroutine) || ((Coroutine)c.m_wait).m_done));
			foreach (Object o in s_objects.ToArray())
			{
				if (o is Animation && ((Animation)o).gameObject.live)
				{
					((Animation)o).Advance(Time.s_deltaTime);
				}
				else if (o is AudioSource && ((AudioSource)o).gameObject.live)
				{
					((AudioSource)o).Advance(Step);
				}
			}
			Each("LateUpdate");
			GUILayout.s_drawn.Clear();
			// OnGUI runs once a frame here. Unity calls it at least twice a frame, for a layout
			// event and a repaint event, and again for each input event.
			Each("OnGUI");
			Coroutines.Resume(c => c.m_wait is WaitForEndOfFrame);
			// Objects passed to Destroy go only here, after the WaitForEndOfFrame coroutines have
			// run. Unity destroys them before rendering, so ahead of those coroutines.
			foreach (Object o in s_toDestroy.ToArray())
			{
				DestroyNow(o);
			}
			s_toDestroy.Clear();
			if (s_loadLevel)
			{
				s_loadLevel = false;
				foreach (GameObject go in s_gameObjects.ToArray())
				{
					if (go.inScene && go.transform.m_parent == null)
					{
						DestroyNow(go);
					}
				}
			}
			Input.EndFrame();
		}

		static void Each(string method)
		{
			foreach (MonoBehaviour b in s_behaviours.ToArray())
			{
				if (b.m_started && b.enabled && !b.m_destroyed && b.gameObject.live)
				{
					Messages.Call(b, method, null, false);
				}
			}
		}

		internal static void Attach(Component c)
		{
			if (c is MonoBehaviour)
			{
				s_behaviours.Add((MonoBehaviour)c);
			}
			Update(c);
		}

		/// Brings every script below the object in line with whether it is now live: Awake, OnEnable, OnDisable.
		internal static void Refresh(GameObject go)
		{
			foreach (Transform t in go.transform.Descendants(true))
			{
				foreach (Component c in t.m_gameObject.m_components.ToArray())
				{
					Update(c);
				}
			}
		}

		internal static void Refresh(Behaviour b)
		{
			Update(b);
		}

		static void Update(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null)
			{
				return;
			}
			bool live = !b.m_destroyed && b.gameObject.live;
			if (live && !b.m_awake)
			{
				b.m_awake = true;
				Messages.Call(b, "Awake", null, false);
				live = !b.m_destroyed && b.gameObject.live;
			}
			if (b.m_wasLive && !live)
			{
				Coroutines.Stop(b, null);
			}
			b.m_wasLive = live;
			if (live && b.enabled && !b.m_onEnabled)
			{
				b.m_onEnabled = true;
				Messages.Call(b, "OnEnable", null, false);
			}
			else if ((!live || !b.enabled) && b.m_onEnabled)
			{
				b.m_onEnabled = false;
				Messages.Call(b, "OnDisable", null, false);
			}
		}

		internal static void DestroyLater(Object o)
		{
			if (o != null && !s_toDestroy.Contains(o))
			{
				s_toDestroy.Add(o);
			}
		}

		static void DestroyNow(Object o)
		{
			if (o.m_destroyed)
			{
				return;
			}
			GameObject go = o as GameObject;
			if (go != null)
			{
				go.m_activeSelf = false;
				Refresh(go);
				foreach (Transform t in go.transform.Descendants(true))
				{
					foreach (Component c in t.m_gameObject.m_components.ToArray())
					{
						DestroyNow(c);
					}
					t.m_gameObject.m_destroyed = true;
					s_gameObjects.Remove(t.m_gameObject);
					s_objects.Remove(t.m_gameObject);
				}
				go.transform.parent = null;
				return;
			}
			Component comp = o as Component;
			if (comp != null)
			{
				comp.m_destroyed = true;
				MonoBehaviour b = comp as MonoBehaviour;
				if (b != null)
				{
					Coroutines.Stop(b, null);
					if (b.m_onEnabled)
					{
						b.m_onEnabled = false;
						Messages.Call(b, "OnDisable", null, false);
					}
					if (b.m_awake)
					{
						Messages.Call(b, "OnDestroy", null, false);
					}
					s_behaviours.Remove(b);
				}
				comp.gameObject.m_components.Remove(comp);
			}
			o.m_destroyed = true;
			s_objects.Remove(o);
		}

		/// Instantiate: clones the hierarchy and its components' serialized fields; references inside it point at the clones.
		internal static Object Clone(Object original)
		{
			Component comp = original as Component;
			GameObject source = comp != null ? comp.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			copy.m_prefab = true;
			copy.transform.localPosition = source.transform.position;
			copy.transform.localRotation = source.transform.rotation;
			copy.transform.localScale = source.transform.lossyScale;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component)
				{
					Serializer.CopyFields(pair.Key, pair.Value, map);
					if (pair.Key is Behaviour)
					{
						((Behaviour)pair.Value).m_enabled = ((Behaviour)pair.Key).m_enabled;
					}
					((Component)pair.Value).OnCloned();
				}
			}
			copy.m_prefab = false;
			foreach (Transform t in copy.transform.Descendants(true))
			{
				foreach (Component c in t.m_gameObject.m_components.ToArray())
				{
					if (c is MonoBehaviour)
					{
						s_behaviours.Add((MonoBehaviour)c);
					}
				}
			}
			Refresh(copy);
			return comp != null ? map[comp] : copy;
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.m_prefab = true;
			go.m_activeSelf = source.m_activeSelf;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.m_components)
			{
				if (c is Transform || c.m_destroyed)
				{
					continue;
				}
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_gameObject = go;
				go.m_components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.m_children)
			{
				GameObject cgo = CopyTree(child.gameObject, map);
				cgo.m_prefab = false;
				cgo.transform.m_parent = go.transform;
				go.transform.m_children.Add(cgo.transform);
			}
			return go;
		}
	}

	/// Finds methods by name on a script (any access), with no argument or one, and calls them.
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> s_cache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			(Type, string) key = (type, name);
			MethodInfo[] found;
			if (!s_cache.TryGetValue(key, out found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length <= 1 && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
						{
							list.Add(m);
						}
					}
				}
				found = list.ToArray();
				s_cache[key] = found;
			}
			return found;
		}

		static MethodInfo Pick(Type type, string name, object value, bool hasValue)
		{
			MethodInfo none = null;
			foreach (MethodInfo m in Methods(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
				{
					none = none ?? m;
				}
				else if (hasValue && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
				{
					return m;
				}
			}
			return none;
		}

		/// Calls the method if the script has it; an exception is logged, as the engine does, and play goes on.
		internal static object Call(MonoBehaviour b, string name, object value, bool hasValue)
		{
			MethodInfo m = Pick(b.GetType(), name, value, hasValue);
			if (m == null)
			{
				return null;
			}
			try
			{
				return m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		static bool Deliver(GameObject go, string name, object value, bool hasValue)
		{
			bool received = false;
			if (!go.activeInHierarchy)
			{
				return false;
			}
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.m_destroyed || Pick(b.GetType(), name, value, hasValue) == null)
				{
					continue;
				}
				received = true;
				IEnumerator routine = Call(b, name, value, hasValue) as IEnumerator;
				if (routine != null)
				{
					b.StartCoroutine(routine);
				}
			}
			return received;
		}

		static void Require(bool received, string name, SendMessageOptions options)
		{
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			Require(Deliver(go, name, value, hasValue), name, options);
		}

		internal static void Upwards(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = go.transform; t != null; t = t.m_parent)
			{
				received |= Deliver(t.m_gameObject, name, value, hasValue);
			}
			Require(received, name, options);
		}

		internal static void Broadcast(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			foreach (Transform t in go.transform.Descendants(true))
			{
				received |= Deliver(t.m_gameObject, name, value, hasValue);
			}
			Require(received, name, options);
		}
	}

	internal static class Coroutines
	{
		internal static readonly List<Coroutine> s_all = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (!owner.gameObject.live)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.m_owner = owner;
			c.m_name = name;
			if (routine != null)
			{
				c.m_stack.Push(routine);
			}
			s_all.Add(c);
			Run(c);
			return c;
		}

		internal static void Stop(MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in s_all.ToArray())
			{
				if (c.m_owner == owner && (name == null || c.m_name == name))
				{
					c.m_done = true;
					s_all.Remove(c);
				}
			}
		}

		internal static void Resume(Predicate<Coroutine> ready)
		{
			foreach (Coroutine c in s_all.ToArray())
			{
				if (!c.m_done && ready(c))
				{
					Run(c);
				}
			}
		}

		/// Steps the routine to its next wait; a yielded IEnumerator runs nested, to its end.
		static void Run(Coroutine c)
		{
			while (c.m_stack.Count > 0)
			{
				IEnumerator top = c.m_stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					break;
				}
				if (c.m_done)
				{
					return;
				}
				if (!more)
				{
					c.m_stack.Pop();
					continue;
				}
				object wait = top.Current;
				if (wait is IEnumerator)
				{
					c.m_stack.Push((IEnumerator)wait);
					continue;
				}
				if (wait is Coroutine && ((Coroutine)wait).m_done)
				{
					continue;
				}
				c.m_wait = wait;
				c.m_frame = Time.s_frameCount;
				if (wait is WaitForSeconds)
				{
					c.m_until = Time.s_time + ((WaitForSeconds)wait).m_seconds;
				}
				return;
			}
			c.m_done = true;
			s_all.Remove(c);
		}
	}

	/// What Unity's serializer does to a script's fields: defaults for a new component, copies for a clone.
	internal static class Serializer
	{
		static bool Serialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
				&& (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && t != typeof(string);
		}

		static IEnumerable<FieldInfo> Fields(Type type, bool all)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (all ? f.DeclaringType != typeof(Component) : Serialized(f))
					{
						yield return f;
					}
				}
			}
		}

		/// A new script's null public fields get an empty array or List, "" or a new [Serializable] object.
		internal static void Defaults(object o, int depth = 0)
		{
			if (!(o is MonoBehaviour) && depth == 0 || depth > 7)
			{
				return;
			}
			foreach (FieldInfo f in Fields(o.GetType(), false))
			{
				Type t = f.FieldType;
				if (f.GetValue(o) != null)
				{
					continue;
				}
				if (t == typeof(string))
				{
					f.SetValue(o, "");
				}
				else if (t.IsArray)
				{
					f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				}
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				{
					f.SetValue(o, Activator.CreateInstance(t));
				}
				else if (IsSerializableClass(t))
				{
					object v = Activator.CreateInstance(t, true);
					Defaults(v, depth + 1);
					f.SetValue(o, v);
				}
			}
		}

		/// Scripts copy their serialized fields; the engine's own parts copy all their fields.
		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType(), !(from is MonoBehaviour) && from is Component))
			{
				f.SetValue(to, Copy(f.GetValue(from), map));
			}
		}

		static object Copy(object v, Dictionary<Object, Object> map)
		{
			if (v == null)
			{
				return null;
			}
			Object uo = v as Object;
			if (uo != null)
			{
				Object mapped;
				return map.TryGetValue(uo, out mapped) ? mapped : uo;
			}
			Type t = v.GetType();
			if (t.IsArray)
			{
				Array a = (Array)v;
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					n.SetValue(Copy(a.GetValue(i), map), i);
				}
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v)
				{
					n.Add(Copy(e, map));
				}
				return n;
			}
			if (IsSerializableClass(t))
			{
				object n = Activator.CreateInstance(t, true);
				foreach (FieldInfo f in Fields(t, false))
				{
					f.SetValue(n, Copy(f.GetValue(v), map));
				}
				return n;
			}
			return v;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		/// <summary>
		/// Takes one type only. Unity's attribute also has constructors for two and three types,
		/// which fill m_Type1 and m_Type2.
		/// </summary>
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		/// <summary>
		/// The menu name is dropped here; Unity's attribute keeps it in its menuItem field.
		/// </summary>
		public ContextMenu(string name) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}

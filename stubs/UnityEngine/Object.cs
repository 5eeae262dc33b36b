// Stands in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;
		string m_name = "";

		public Object()
		{
			Host.Register(this);
		}

		public virtual string name { get { return m_name; } set { m_name = value; } }

		// A destroyed object compares equal to null and tests false, as in Unity.
		static bool IsNull(Object o)
		{
			return (object)o == null || o.m_destroyed;
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
			{
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object o)
		{
			// This is plain reference equality. In Unity, Equals applies the same rule as ==, so a
			// destroyed object there equals null, but here it does not.
			return base.Equals(o);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static Object Instantiate(Object original)
		{
			return Host.Clone(original);
		}

		public static void Destroy(Object obj)
		{
			Host.DestroyLater(obj);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_prefab;
		readonly Transform m_transform;

		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			Host.s_gameObjects.Add(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
				{
					if (!t.m_gameObject.m_activeSelf || t.m_gameObject.m_destroyed)
					{
						return false;
					}
				}
				return true;
			}
		}

		// Unity 4's active reads activeInHierarchy and writes SetActive.
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		// Scripts run only in the scene: a prefab the host holds out of it keeps its scripts still.
		internal bool inScene { get { return !m_transform.root.gameObject.m_prefab; } }
		internal bool live { get { return inScene && activeInHierarchy; } }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value)
			{
				return;
			}
			m_activeSelf = value;
			Host.Refresh(this);
		}

		public void SetActiveRecursively(bool value)
		{
			foreach (Transform t in m_transform.Descendants(true))
			{
				t.m_gameObject.m_activeSelf = value;
			}
			Host.Refresh(this);
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
			{
				if (!c.m_destroyed && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
			{
				if (!c.m_destroyed && c.GetType().Name == type)
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> list = new List<T>();
			foreach (Transform t in m_transform.Descendants(true))
			{
				if (!includeInactive && !t.m_gameObject.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in t.m_gameObject.m_components)
				{
					if (!c.m_destroyed && c is T)
					{
						list.Add((T)c);
					}
				}
			}
			return list.ToArray();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(rc.m_Type0) == null)
				{
					AddComponent(rc.m_Type0);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			Serializer.Defaults(c);
			m_components.Add(c);
			Host.Attach(c);
			return c;
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in Host.s_gameObjects.ToArray())
			{
				if (!go.live || go.name != path[path.Length - 1])
				{
					continue;
				}
				Transform t = go.transform;
				int i = path.Length - 1;
				while (i > 0 && t.m_parent != null && t.m_parent.name == path[i - 1])
				{
					t = t.m_parent;
					i--;
				}
				if (i == 0 && (!name.StartsWith("/") || t.m_parent == null))
				{
					return go;
				}
			}
			return null;
		}

		public void SendMessage(string methodName) { Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(this, methodName, value, true, options); }
		public void SendMessageUpwards(string methodName) { Messages.Upwards(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { Messages.Upwards(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { Messages.Upwards(this, methodName, null, false, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { Messages.Upwards(this, methodName, value, true, options); }
		public void BroadcastMessage(string methodName) { Messages.Broadcast(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { Messages.Broadcast(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Messages.Broadcast(this, methodName, null, false, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { Messages.Broadcast(this, methodName, value, true, options); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_gameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName) { m_gameObject.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { m_gameObject.SendMessageUpwards(methodName, value); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { m_gameObject.SendMessageUpwards(methodName, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessageUpwards(methodName, value, options); }
		public void BroadcastMessage(string methodName) { m_gameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object value) { m_gameObject.BroadcastMessage(methodName, value); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { m_gameObject.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.BroadcastMessage(methodName, value, options); }

		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Animation animation { get { return m_gameObject.animation; } }
		public AudioSource audio { get { return m_gameObject.audio; } }
		public Camera camera { get { return m_gameObject.camera; } }
		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
		public Collider collider { get { return m_gameObject.collider; } }

		// Lets a built-in part fix up what a plain field copy gets wrong in a clone.
		internal virtual void OnCloned()
		{
		}
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled != value)
				{
					m_enabled = value;
					Host.Refresh(this);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awake;
		internal bool m_onEnabled;
		internal bool m_started;
		internal bool m_wasLive;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutines.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = (IEnumerator)Messages.Call(this, methodName, value, value != null);
			return Coroutines.Start(this, routine, methodName);
		}

		// As in Unity 4, only coroutines started by name are stopped by name.
		public void StopCoroutine(string methodName)
		{
			Coroutines.Stop(this, methodName);
		}

		public void StopAllCoroutines()
		{
			Coroutines.Stop(this, null);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		Vector3 m_localPosition = Vector3.zero;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.localToWorldMatrix.MultiplyPoint3x4(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// This is a per-axis product of the chain's local scales and ignores rotation. Unity
		/// derives lossyScale from the world matrix, so the two can differ under a rotated parent
		/// with non-uniform scale.
		/// </summary>
		public Vector3 lossyScale { get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(m_localPosition, m_localRotation, m_localScale);
				return m_parent == null ? m : m_parent.localToWorldMatrix * m;
			}
		}

		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Transform root { get { return m_parent == null ? this : m_parent.root; } }

		// Setting the parent keeps the world position, rotation and scale, as Unity does.
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if (value == m_parent)
				{
					return;
				}
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				if (m_parent != null)
				{
					m_parent.m_children.Remove(this);
				}
				m_parent = value;
				if (value != null)
				{
					value.m_children.Add(this);
					Vector3 ps = value.lossyScale;
					s = new Vector3(ps.x == 0 ? 0 : s.x / ps.x, ps.y == 0 ? 0 : s.y / ps.y, ps.z == 0 ? 0 : s.z / ps.z);
				}
				position = p;
				rotation = r;
				m_localScale = s;
				Host.Refresh(m_gameObject);
			}
		}

		public int childCount { get { return m_children.Count; } }

		public Transform GetChild(int index)
		{
			return m_children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return m_children.ToArray().GetEnumerator();
		}

		// A path of child names separated by '/', inactive children included.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.m_children.Find(c => c.name == part);
				if (t == null)
				{
					return null;
				}
			}
			return t;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		internal IEnumerable<Transform> Descendants(bool self)
		{
			if (self)
			{
				yield return this;
			}
			foreach (Transform c in m_children.ToArray())
			{
				foreach (Transform d in c.Descendants(true))
				{
					yield return d;
				}
			}
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			return localToWorldMatrix.MultiplyPoint3x4(p);
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0)
			{
				rotation = Quaternion.LookRotation(dir, Vector3.up);
			}
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		// Unity 4's obsolete form: the angle is in radians, about the local axis.
		public void RotateAroundLocal(Vector3 axis, float angle)
		{
			m_localRotation = m_localRotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
		}
	}
}

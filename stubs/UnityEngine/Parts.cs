// Stands in for Unity's built-in parts, kept as plain data: renderers, materials, meshes, text, lights, cameras,
// animation, audio and the physics parts (no simulation; Physics.Raycast against box colliders).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class GUISkin : Object
	{
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_props = new Dictionary<string, object>();

		public Material()
		{
		}

		public Material(Material source)
		{
			m_props = new Dictionary<string, object>(source.m_props);
			renderQueue = source.renderQueue;
			name = source.name;
		}

		public int renderQueue { get; set; } = 2000;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		T Get<T>(string key, T empty)
		{
			object v;
			return m_props.TryGetValue(key, out v) ? (T)v : empty;
		}

		public void SetFloat(string name, float value) { m_props[name] = value; }
		public float GetFloat(string name) { return Get(name, 0f); }
		public void SetColor(string name, Color value) { m_props[name] = value; }
		public Color GetColor(string name) { return Get(name, Color.white); }
		public void SetTexture(string name, Texture value) { m_props[name] = value; }
		public void SetTextureOffset(string name, Vector2 value) { m_props[name + "_ST.offset"] = value; }
		public Vector2 GetTextureOffset(string name) { return Get(name + "_ST.offset", Vector2.zero); }
		public void SetTextureScale(string name, Vector2 value) { m_props[name + "_ST.scale"] = value; }
		public Vector2 GetTextureScale(string name) { return Get(name + "_ST.scale", Vector2.one); }
	}

	public class Renderer : Component
	{
		Material m_material;
		bool m_ownMaterial;

		public bool enabled { get; set; } = true;

		public Material sharedMaterial { get { return m_material; } set { m_material = value; m_ownMaterial = false; } }

		// Reading material gives this renderer its own copy, as Unity does.
		public Material material
		{
			get
			{
				if (!m_ownMaterial)
				{
					m_material = m_material == null ? new Material() : new Material(m_material);
					m_ownMaterial = true;
				}
				return m_material;
			}
			set { m_material = value; m_ownMaterial = true; }
		}

		// The bounds of a unit cube placed by the transform.
		public Bounds bounds
		{
			get
			{
				// Unity bounds the renderer's actual mesh, so this agrees with Unity only for a
				// unit cube.
				Matrix4x4 m = transform.localToWorldMatrix;
				Bounds b = new Bounds(m.MultiplyPoint3x4(new Vector3(-0.5f, -0.5f, -0.5f)), Vector3.zero);
				for (int i = 1; i < 8; i++)
				{
					b.Encapsulate(m.MultiplyPoint3x4(new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f)));
				}
				return b;
			}
		}

		internal override void OnCloned()
		{
			m_ownMaterial = false;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones;
		public Mesh sharedMesh;
	}

	public struct BoneWeight
	{
		public int boneIndex0;
		public float weight0;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public BoneWeight[] boneWeights = new BoneWeight[0];
		public Matrix4x4[] bindposes = new Matrix4x4[0];
		public Bounds bounds;

		public void RecalculateBounds()
		{
			bounds = new Bounds(vertices.Length > 0 ? vertices[0] : Vector3.zero, Vector3.zero);
			foreach (Vector3 v in vertices)
			{
				bounds.Encapsulate(v);
			}
		}

		// Each vertex gets the normalised sum of the normals of the triangles it belongs to.
		public void RecalculateNormals()
		{
			normals = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				Vector3 a = vertices[triangles[i]], b = vertices[triangles[i + 1]], c = vertices[triangles[i + 2]];
				Vector3 n = Vector3.Cross(b - a, c - a);
				for (int k = 0; k < 3; k++)
				{
					normals[triangles[i + k]] += n;
				}
			}
			for (int i = 0; i < normals.Length; i++)
			{
				normals[i] = normals[i].normalized;
			}
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// This returns the shared mesh itself, whereas Unity's mesh getter first gives the filter
		/// its own copy.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Light : Behaviour
	{
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		// Viewport (0..1, 0..1) at distance z in front of the camera, by plain perspective.
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * v.z;
			float w = h * Screen.width / Screen.height;
			return transform.TransformPoint(new Vector3((v.x * 2 - 1) * w, (v.y * 2 - 1) * h, v.z) * 1f);
		}

		public Ray ViewportPointToRay(Vector3 v)
		{
			// The ray starts at the camera's position here, whereas in Unity it starts on the near
			// clip plane.
			Vector3 origin = transform.position;
			return new Ray(origin, ViewportToWorldPoint(new Vector3(v.x, v.y, 1f)) - origin);
		}
	}

	public class AnimationClip : Object
	{
		internal float m_length;
		public float length { get { return m_length; } }

		// The clip lasts as long as its longest curve.
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			// Only key times are read. Path, type, property and values are ignored, so nothing is
			// animated, unlike in Unity.
			foreach (Keyframe k in curve.keys)
			{
				m_length = Mathf.Max(m_length, k.time);
			}
		}
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	public class AnimationCurve
	{
		public Keyframe[] keys = new Keyframe[0];
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public float time;
		public bool enabled;
		public float length { get { return clip.length; } }
	}

	/// Named states with a length; a state that was never added exists with length 0. No events are raised.
	public class Animation : Behaviour
	{
		List<AnimationState> m_states = new List<AnimationState>();

		public AnimationClip clip { get { return m_states.Count > 0 ? m_states[0].clip : this[""].clip; } }

		public AnimationState this[string name]
		{
			get
			{
				// Unity's indexer gives null for an unknown name.
				AnimationState s = m_states.Find(x => x.name == name);
				if (s == null)
				{
					s = new AnimationState { name = name, clip = new AnimationClip() };
					m_states.Add(s);
				}
				return s;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			this[newName].clip = clip;
		}

		public bool isPlaying { get { return m_states.Exists(s => s.enabled); } }

		public bool Play()
		{
			return m_states.Count > 0 && Play(m_states[0].name);
		}

		// Play stops the other states and keeps the state's time, so a clip set to its end with a negative speed plays
		// backwards.
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			foreach (AnimationState s in m_states)
			{
				if (s != state)
				{
					Rewind(s);
				}
			}
			state.enabled = true;
			// This is true even for a name never added, where Unity's Play gives false.
			return true;
		}

		public void CrossFade(string animation)
		{
			Play(animation);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			// fadeLength is ignored and the switch is instant, whereas Unity blends over that
			// time.
			Play(animation);
		}

		public void Stop()
		{
			m_states.ForEach(Rewind);
		}

		static void Rewind(AnimationState s)
		{
			s.enabled = false;
			s.time = 0;
		}

		/// <summary>
		/// This is empty here, whereas Unity's Sample applies the current states to the animated
		/// objects.
		/// </summary>
		public void Sample()
		{
		}

		internal void Advance(float deltaTime)
		{
			foreach (AnimationState s in m_states)
			{
				if (!s.enabled)
				{
					continue;
				}
				s.time += deltaTime * s.speed;
				if (s.speed >= 0 ? s.time >= s.length : s.time <= 0)
				{
					Rewind(s);
				}
			}
		}

		internal override void OnCloned()
		{
			m_states = m_states.ConvertAll(s => new AnimationState { name = s.name, clip = s.clip, speed = s.speed, time = s.time, enabled = s.enabled });
		}
	}

	public enum AudioType { UNKNOWN, MPEG }

	public class AudioClip : Object
	{
		public float length;
	}

	/// Plays until stopped; a clip that does not loop ends when its length has played.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool isPlaying;
		float m_time;

		public void Play()
		{
			isPlaying = true;
			m_time = 0;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		internal void Advance(float deltaTime)
		{
			m_time += deltaTime;
			if (isPlaying && !loop && m_time > (clip == null ? 0 : clip.length))
			{
				isPlaying = false;
			}
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		/// <summary>
		/// These four do nothing here, as no physics runs, whereas in Unity forces move the body.
		/// </summary>
		public void WakeUp() { }
		public void Sleep() { }
		public void AddForce(Vector3 force) { }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	public class FixedJoint : Component
	{
		public Rigidbody connectedBody;
	}

	public class Collision
	{
		public Collider collider;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Rigidbody rigidbody;
		/// <summary>
		/// This is always the collider's transform, whereas Unity gives the rigidbody's transform
		/// when the hit has one.
		/// </summary>
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		/// The nearest live, enabled box collider whose box the ray crosses; the hit carries the rigidbody on the
		/// collider's object or an ancestor.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (GameObject go in Host.s_gameObjects.ToArray())
			{
				BoxCollider box = go.GetComponent<BoxCollider>();
				if (box == null || !box.enabled || !go.live)
				{
					continue;
				}
				Matrix4x4 toLocal = go.transform.worldToLocalMatrix;
				Vector3 dir = toLocal.MultiplyVector(ray.direction);
				Ray local = new Ray(toLocal.MultiplyPoint3x4(ray.origin), dir);
				float d;
				// A ray starting inside a box hits it at distance 0 here, whereas Unity's Raycast
				// does not report a collider that contains the origin.
				if (!new Bounds(box.center, box.size).IntersectRay(local, out d))
				{
					continue;
				}
				Vector3 point = go.transform.TransformPoint(local.GetPoint(d));
				float distance = (point - ray.origin).magnitude;
				if (distance < best)
				{
					best = distance;
					hitInfo.point = point;
					hitInfo.distance = distance;
					hitInfo.collider = box;
					hitInfo.rigidbody = null;
					for (Transform t = go.transform; t != null && hitInfo.rigidbody == null; t = t.parent)
					{
						hitInfo.rigidbody = t.GetComponent<Rigidbody>();
					}
				}
			}
			return best < float.MaxValue;
		}
	}
}

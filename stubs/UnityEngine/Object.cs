// Stand-in for the Unity engine: the object model (Object, GameObject, components, behaviours).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Loader;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;
		private string m_name = string.Empty;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		/// <summary>
		/// A destroyed object equals null, as in Unity.
		/// </summary>
		internal static bool IsAlive(Object p_obj)
		{
			return !ReferenceEquals(p_obj, null) && !p_obj.m_destroyed;
		}

		public static implicit operator bool(Object p_obj) { return IsAlive(p_obj); }
		public static bool operator ==(Object p_a, Object p_b)
		{
			bool l_aliveA = IsAlive(p_a);
			bool l_aliveB = IsAlive(p_b);
			if (!l_aliveA || !l_aliveB)
				return l_aliveA == l_aliveB;
			return ReferenceEquals(p_a, p_b);
		}
		public static bool operator !=(Object p_a, Object p_b) { return !(p_a == p_b); }
		/// <summary>
		/// Equals compares references only, so a destroyed object does not Equal null in this stub,
		/// unlike Unity, whose Equals treats a destroyed object as null the way == does.
		/// </summary>
		public override bool Equals(object p_other) { return ReferenceEquals(this, p_other); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>
		/// Given a component, this stub returns the cloned GameObject rather than the matching
		/// component on the clone, as Unity does. A null original fails with a
		/// NullReferenceException here instead of Unity's ArgumentException.
		/// </summary>
		public static Object Instantiate(Object p_original)
		{
			GameObject l_source = p_original as GameObject;
			if (l_source == null && p_original is Component)
				l_source = ((Component)p_original).gameObject;
			GameObject l_clone = l_source.CloneInto(null);
			l_clone.name = l_source.name + "(Clone)";
			return l_clone;
		}

		/// <summary>
		/// Deferred to the end of the frame; a null or destroyed object is ignored.
		/// </summary>
		public static void Destroy(Object p_obj)
		{
			if (IsAlive(p_obj))
				Engine.s_pendingDestroy.Add(p_obj);
		}

		public static void DontDestroyOnLoad(Object p_obj)
		{
			GameObject l_go = p_obj is Component ? ((Component)p_obj).gameObject : p_obj as GameObject;
			if (l_go != null)
				l_go.m_keepOnLoad = true;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public override string name
		{
			get { return m_gameObject.name; }
			set { m_gameObject.name = value; }
		}

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }

		/// <summary>
		/// Copies the component's data when a prefab is instantiated.
		/// </summary>
		internal virtual void CopyFrom(Component p_source)
		{
		}
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			// Only the flag changes: no OnEnable or OnDisable is sent here, unlike Unity. While
			// the flag is false, Engine.Frame just skips the behaviour.
			set { m_enabled = value; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;

		/// <summary>
		/// Runs the routine at once up to its first yield, as Unity does; the rest runs each frame.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator p_routine)
		{
			Coroutine l_coroutine = new Coroutine(this, p_routine);
			Engine.s_coroutines.Add(l_coroutine);
			l_coroutine.Step();
			return l_coroutine;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_isAsset;
		internal bool m_keepOnLoad;
		private bool m_active = true;
		private Transform m_transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string p_name) : this(p_name, false)
		{
		}

		public GameObject(string p_name, params Type[] p_components) : this(p_name, false)
		{
			foreach (Type l_type in p_components)
				AddComponent(l_type);
		}

		internal GameObject(string p_name, bool p_isAsset)
		{
			name = p_name;
			m_isAsset = p_isAsset;
			if (!p_isAsset)
				Engine.s_objects.Add(this);
			m_transform = (Transform)AddComponent(typeof(Transform));
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		/// <summary>
		/// The object's own flag; it runs only while it and all its parents are active.
		/// </summary>
		public bool active
		{
			get { return m_active; }
			// Only the flag changes: no OnEnable or OnDisable reaches the object's behaviours or
			// its children's, unlike Unity. Engine.Frame reads activeInHierarchy and skips them
			// while it is false.
			set { m_active = value; }
		}

		internal bool activeInHierarchy
		{
			get { return m_active && (m_transform.m_parent == null || m_transform.m_parent.m_gameObject.activeInHierarchy); }
		}

		public void SetActiveRecursively(bool p_state)
		{
			m_active = p_state;
			foreach (Transform l_child in m_transform.m_children)
				l_child.m_gameObject.SetActiveRecursively(p_state);
		}

		/// <summary>
		/// Finds the type by name in the assemblies loaded beside the engine.
		/// </summary>
		public Component AddComponent(string p_className)
		{
			Type l_type = Type.GetType(p_className);
			foreach (Assembly l_assembly in AssemblyLoadContext.GetLoadContext(typeof(Object).Assembly).Assemblies)
			{
				if (l_type != null)
					break;
				l_type = l_assembly.GetType(p_className);
			}
			return l_type == null ? null : AddComponent(l_type);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Adds the components the type requires first, then runs Awake and OnEnable at once.
		/// </summary>
		public Component AddComponent(Type p_type)
		{
			foreach (RequireComponent l_require in p_type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponentOfType(l_require.m_Type0) == null)
					AddComponent(l_require.m_Type0);
			}
			Component l_component = (Component)Activator.CreateInstance(p_type, true);
			l_component.m_gameObject = this;
			m_components.Add(l_component);
			MonoBehaviour l_behaviour = l_component as MonoBehaviour;
			if (l_behaviour != null && !m_isAsset)
			{
				Engine.s_behaviours.Add(l_behaviour);
				// Awake is sent here even when the object is inactive in the hierarchy. Unity
				// holds Awake back until the object is first activated.
				Engine.SendMessage(l_behaviour, "Awake");
				if (activeInHierarchy)
					Engine.SendMessage(l_behaviour, "OnEnable");
			}
			return l_component;
		}

		internal Component GetComponentOfType(Type p_type)
		{
			foreach (Component l_component in m_components)
			{
				if (p_type.IsInstanceOfType(l_component) && !l_component.m_destroyed)
					return l_component;
			}
			return null;
		}

		public T GetComponent<T>()
		{
			Component l_component = GetComponentOfType(typeof(T));
			return l_component == null ? default(T) : (T)(object)l_component;
		}

		public T[] GetComponents<T>()
		{
			List<T> l_found = new List<T>();
			foreach (Component l_component in m_components)
			{
				if (l_component is T && !l_component.m_destroyed)
					l_found.Add((T)(object)l_component);
			}
			return l_found.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] l_found = GetComponentsInChildren<T>();
			return l_found.Length == 0 ? default(T) : l_found[0];
		}

		/// <summary>
		/// This object and its descendants, leaving out inactive ones as Unity does.
		/// </summary>
		public T[] GetComponentsInChildren<T>()
		{
			List<T> l_found = new List<T>();
			CollectInChildren(l_found);
			return l_found.ToArray();
		}

		private void CollectInChildren<T>(List<T> p_found)
		{
			if (!activeInHierarchy)
				return;
			p_found.AddRange(GetComponents<T>());
			foreach (Transform l_child in m_transform.m_children)
				l_child.m_gameObject.CollectInChildren(p_found);
		}

		/// <summary>
		/// The first active object of that name in the scene, or null.
		/// </summary>
		public static GameObject Find(string p_name)
		{
			foreach (GameObject l_go in Engine.s_objects)
			{
				if (l_go.name == p_name && l_go.activeInHierarchy && !l_go.m_destroyed)
					return l_go;
			}
			return null;
		}

		/// <summary>
		/// Copies this object, its built-in components and its children into the scene.
		/// </summary>
		internal GameObject CloneInto(Transform p_parent)
		{
			GameObject l_clone = new GameObject(name);
			l_clone.tag = tag;
			l_clone.layer = layer;
			l_clone.m_active = m_active;
			l_clone.m_transform.m_parent = p_parent;
			if (p_parent != null)
				p_parent.m_children.Add(l_clone.m_transform);
			l_clone.m_transform.CopyFrom(m_transform);
			foreach (Component l_component in m_components)
			{
				// Script behaviours are left out of the clone, so it gets none of the source's
				// MonoBehaviours. Unity copies them along with their serialized fields.
				if (l_component is Transform || l_component is MonoBehaviour)
					continue;
				// Each copied component starts from its defaults and gets only what its CopyFrom
				// override copies. The base CopyFrom copies nothing, whereas Unity copies all
				// serialized data.
				l_clone.AddComponent(l_component.GetType()).CopyFrom(l_component);
			}
			foreach (Transform l_child in m_transform.m_children)
				l_child.m_gameObject.CloneInto(l_clone.m_transform);
			return l_clone;
		}
	}

	public sealed class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		internal Vector3 m_localPosition;
		internal Mat3 m_localRotation = Mat3.identity;
		internal Vector3 m_localScale = Vector3.one;

		internal override void CopyFrom(Component p_source)
		{
			Transform l_source = (Transform)p_source;
			m_localPosition = l_source.m_localPosition;
			m_localRotation = l_source.m_localRotation;
			m_localScale = l_source.m_localScale;
		}

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_localRotation.ToEuler(); }
			set { m_localRotation = Mat3.FromEuler(value); }
		}

		internal Mat3 worldRotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.worldRotation * m_localRotation; }
		}

		public Vector3 eulerAngles
		{
			get { return worldRotation.ToEuler(); }
			set
			{
				Mat3 l_rotation = Mat3.FromEuler(value);
				m_localRotation = m_parent == null ? l_rotation : m_parent.worldRotation.Transposed() * l_rotation;
			}
		}

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Vector3 lossyScale
		{
			get { return m_parent == null ? m_localScale : Scale(m_parent.lossyScale, m_localScale); }
		}

		public Vector3 forward
		{
			get { return worldRotation * new Vector3(0, 0, 1); }
		}

		public Vector3 TransformPoint(Vector3 p_point)
		{
			Vector3 l_point = m_localPosition + m_localRotation * Scale(m_localScale, p_point);
			return m_parent == null ? l_point : m_parent.TransformPoint(l_point);
		}

		public Vector3 InverseTransformPoint(Vector3 p_point)
		{
			Vector3 l_point = m_parent == null ? p_point : m_parent.InverseTransformPoint(p_point);
			return Divide(m_localRotation.Transposed() * (l_point - m_localPosition), m_localScale);
		}

		/// <summary>
		/// Setting the parent keeps the world position, rotation and scale.
		/// </summary>
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 l_position = position;
				Mat3 l_rotation = worldRotation;
				Vector3 l_scale = lossyScale;
				if (m_parent != null)
					m_parent.m_children.Remove(this);
				m_parent = value;
				if (value != null)
					value.m_children.Add(this);
				m_localPosition = value == null ? l_position : value.InverseTransformPoint(l_position);
				m_localRotation = value == null ? l_rotation : value.worldRotation.Transposed() * l_rotation;
				m_localScale = value == null ? l_scale : Divide(l_scale, value.lossyScale);
			}
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(m_children).GetEnumerator();
		}

		private static Vector3 Scale(Vector3 p_a, Vector3 p_b)
		{
			return new Vector3(p_a.x * p_b.x, p_a.y * p_b.y, p_a.z * p_b.z);
		}

		private static Vector3 Divide(Vector3 p_a, Vector3 p_b)
		{
			return new Vector3(p_b.x == 0 ? p_a.x : p_a.x / p_b.x, p_b.y == 0 ? p_a.y : p_a.y / p_b.y, p_b.z == 0 ? p_a.z : p_a.z / p_b.z);
		}
	}

	/// <summary>
	/// A rotation matrix; Euler angles turn about Z, then X, then Y, as in Unity.
	/// </summary>
	internal struct Mat3
	{
		private float m00, m01, m02, m10, m11, m12, m20, m21, m22;

		public static readonly Mat3 identity = new Mat3 { m00 = 1, m11 = 1, m22 = 1 };

		public static Mat3 FromEuler(Vector3 p_degrees)
		{
			double l_x = p_degrees.x * Math.PI / 180, l_y = p_degrees.y * Math.PI / 180, l_z = p_degrees.z * Math.PI / 180;
			float cx = (float)Math.Cos(l_x), sx = (float)Math.Sin(l_x);
			float cy = (float)Math.Cos(l_y), sy = (float)Math.Sin(l_y);
			float cz = (float)Math.Cos(l_z), sz = (float)Math.Sin(l_z);
			Mat3 l_rx = new Mat3 { m00 = 1, m11 = cx, m12 = -sx, m21 = sx, m22 = cx };
			Mat3 l_ry = new Mat3 { m00 = cy, m02 = sy, m11 = 1, m20 = -sy, m22 = cy };
			Mat3 l_rz = new Mat3 { m00 = cz, m01 = -sz, m10 = sz, m11 = cz, m22 = 1 };
			return l_ry * l_rx * l_rz;
		}

		public static Mat3 FromQuaternion(float x, float y, float z, float w)
		{
			return new Mat3
			{
				m00 = 1 - 2 * (y * y + z * z), m01 = 2 * (x * y - z * w), m02 = 2 * (x * z + y * w),
				m10 = 2 * (x * y + z * w), m11 = 1 - 2 * (x * x + z * z), m12 = 2 * (y * z - x * w),
				m20 = 2 * (x * z - y * w), m21 = 2 * (y * z + x * w), m22 = 1 - 2 * (x * x + y * y)
			};
		}

		public Vector3 ToEuler()
		{
			double l_x = Math.Asin(Math.Max(-1, Math.Min(1, -m12)));
			double l_y, l_z;
			if (Math.Cos(l_x) > 1e-5)
			{
				l_y = Math.Atan2(m02, m22);
				l_z = Math.Atan2(m10, m11);
			}
			else
			{
				l_y = Math.Atan2(-m20, m00);
				l_z = 0;
			}
			return new Vector3(Degrees(l_x), Degrees(l_y), Degrees(l_z));
		}

		private static float Degrees(double p_radians)
		{
			// This stub rounds angles to four decimals and Unity does not, so small float errors
			// read back as whole values. For example, 89.99999 becomes 90.
			double l_degrees = Math.Round(p_radians * 180 / Math.PI, 4) % 360;
			if (l_degrees < 0)
				l_degrees += 360;
			return l_degrees >= 360 ? 0 : (float)l_degrees;
		}

		public Mat3 Transposed()
		{
			return new Mat3 { m00 = m00, m01 = m10, m02 = m20, m10 = m01, m11 = m11, m12 = m21, m20 = m02, m21 = m12, m22 = m22 };
		}

		public static Mat3 operator *(Mat3 a, Mat3 b)
		{
			return new Mat3
			{
				m00 = a.m00 * b.m00 + a.m01 * b.m10 + a.m02 * b.m20, m01 = a.m00 * b.m01 + a.m01 * b.m11 + a.m02 * b.m21, m02 = a.m00 * b.m02 + a.m01 * b.m12 + a.m02 * b.m22,
				m10 = a.m10 * b.m00 + a.m11 * b.m10 + a.m12 * b.m20, m11 = a.m10 * b.m01 + a.m11 * b.m11 + a.m12 * b.m21, m12 = a.m10 * b.m02 + a.m11 * b.m12 + a.m12 * b.m22,
				m20 = a.m20 * b.m00 + a.m21 * b.m10 + a.m22 * b.m20, m21 = a.m20 * b.m01 + a.m21 * b.m11 + a.m22 * b.m21, m22 = a.m20 * b.m02 + a.m21 * b.m12 + a.m22 * b.m22
			};
		}

		public static Vector3 operator *(Mat3 a, Vector3 v)
		{
			return new Vector3(a.m00 * v.x + a.m01 * v.y + a.m02 * v.z, a.m10 * v.x + a.m11 * v.y + a.m12 * v.z, a.m20 * v.x + a.m21 * v.y + a.m22 * v.z);
		}
	}
}

// Stand-in for the Unity engine: assets, rendering, cameras, audio, animation and physics.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class Texture : Object
	{
		/// <summary>
		/// Width and height are fixed at 1 in this stub, unlike Unity, which gives the texture's
		/// size in pixels.
		/// </summary>
		public int width { get { return 1; } }
		public int height { get { return 1; } }
	}

	public class Texture2D : Texture
	{
	}

	public class Font : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class Shader : Object
	{
		/// <summary>
		/// A shader of any name is found in this stub, as a new one on each call; Unity gives null
		/// for a name it does not know.
		/// </summary>
		public static Shader Find(string p_name)
		{
			Shader l_shader = new Shader();
			l_shader.name = p_name;
			return l_shader;
		}
	}

	public class TextAsset : Object
	{
		internal byte[] m_bytes;

		public byte[] bytes { get { return (byte[])m_bytes.Clone(); } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(m_bytes); } }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;

		public Material(Shader p_shader)
		{
			name = p_shader == null ? string.Empty : p_shader.name;
		}

		internal Material(Material p_source)
		{
			name = p_source.name;
			mainTexture = p_source.mainTexture;
			color = p_source.color;
		}
	}

	public class Mesh : Object
	{
		private Vector3[] m_vertices = new Vector3[0];
		private int[] m_triangles = new int[0];
		private Vector2[] m_uv = new Vector2[0];

		public Vector3[] vertices { get { return (Vector3[])m_vertices.Clone(); } set { m_vertices = (Vector3[])value.Clone(); } }
		public int[] triangles { get { return (int[])m_triangles.Clone(); } set { m_triangles = (int[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])m_uv.Clone(); } set { m_uv = (Vector2[])value.Clone(); } }

		private static Mesh s_quad;

		/// <summary>
		/// Unity's built-in quad: one unit square facing -z, centred on the origin.
		/// </summary>
		internal static Mesh quad
		{
			get
			{
				if (s_quad == null)
				{
					s_quad = new Mesh();
					s_quad.name = "Quad";
					// This quad has no uv coordinates, unlike Unity's built-in quad.
					s_quad.vertices = new Vector3[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0) };
					s_quad.triangles = new int[] { 0, 3, 1, 3, 0, 2 };
				}
				return s_quad;
			}
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		internal override void CopyFrom(Component p_source) { sharedMesh = ((MeshFilter)p_source).sharedMesh; }
	}

	public class Renderer : Component
	{
		internal Material m_material;
		private bool m_enabled = true;

		public Material sharedMaterial;

		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		/// <summary>
		/// The renderer's own copy of the shared material, made on first use, as in Unity.
		/// </summary>
		public Material material
		{
			get
			{
				if (m_material == null)
					m_material = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
				return m_material;
			}
			set { m_material = value; }
		}

		internal override void CopyFrom(Component p_source)
		{
			Renderer l_source = (Renderer)p_source;
			sharedMaterial = l_source.sharedMaterial;
			m_enabled = l_source.m_enabled;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Collider : Component
	{
		/// <summary>
		/// Distance along the ray to the first point where it meets the collider, or -1.
		/// </summary>
		internal virtual float Intersect(Ray p_ray) { return -1; }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		internal override void CopyFrom(Component p_source) { sharedMesh = ((MeshCollider)p_source).sharedMesh; }

		internal override float Intersect(Ray p_ray)
		{
			if (sharedMesh == null)
				return -1;
			Vector3[] l_vertices = sharedMesh.vertices;
			int[] l_triangles = sharedMesh.triangles;
			for (int i = 0; i < l_vertices.Length; i++)
				l_vertices[i] = transform.TransformPoint(l_vertices[i]);
			float l_nearest = -1;
			for (int i = 0; i + 2 < l_triangles.Length; i += 3)
			{
				float l_distance = IntersectTriangle(p_ray, l_vertices[l_triangles[i]], l_vertices[l_triangles[i + 1]], l_vertices[l_triangles[i + 2]]);
				if (l_distance >= 0 && (l_nearest < 0 || l_distance < l_nearest))
					l_nearest = l_distance;
			}
			return l_nearest;
		}

		private static float IntersectTriangle(Ray p_ray, Vector3 p_a, Vector3 p_b, Vector3 p_c)
		{
			Vector3 l_edge1 = p_b - p_a;
			Vector3 l_edge2 = p_c - p_a;
			Vector3 l_p = Vector3.Cross(p_ray.direction, l_edge2);
			float l_det = Vector3.Dot(l_edge1, l_p);
			if (Math.Abs(l_det) < 1e-8f)
				return -1;
			Vector3 l_t = p_ray.origin - p_a;
			float l_u = Vector3.Dot(l_t, l_p) / l_det;
			if (l_u < 0 || l_u > 1)
				return -1;
			Vector3 l_q = Vector3.Cross(l_t, l_edge1);
			float l_v = Vector3.Dot(p_ray.direction, l_q) / l_det;
			if (l_v < 0 || l_u + l_v > 1)
				return -1;
			return Vector3.Dot(l_edge2, l_q) / l_det;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override void CopyFrom(Component p_source)
		{
			center = ((BoxCollider)p_source).center;
			size = ((BoxCollider)p_source).size;
		}

		/// <summary>
		/// Slab test in the box's own space; the ray keeps its parameter through the affine map.
		/// </summary>
		internal override float Intersect(Ray p_ray)
		{
			Vector3 l_origin = transform.InverseTransformPoint(p_ray.origin) - center;
			Vector3 l_direction = transform.InverseTransformPoint(p_ray.origin + p_ray.direction) - center - l_origin;
			float[] l_o = { l_origin.x, l_origin.y, l_origin.z };
			float[] l_d = { l_direction.x, l_direction.y, l_direction.z };
			float[] l_half = { size.x / 2, size.y / 2, size.z / 2 };
			float l_near = float.NegativeInfinity, l_far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(l_d[i]) < 1e-8f)
				{
					if (l_o[i] < -l_half[i] || l_o[i] > l_half[i])
						return -1;
					continue;
				}
				float l_t1 = (-l_half[i] - l_o[i]) / l_d[i], l_t2 = (l_half[i] - l_o[i]) / l_d[i];
				l_near = Math.Max(l_near, Math.Min(l_t1, l_t2));
				l_far = Math.Min(l_far, Math.Max(l_t1, l_t2));
			}
			if (l_near > l_far || l_far < 0)
				return -1;
			return Math.Max(l_near, 0);
		}
	}

	public static class Physics
	{
		private static List<RaycastHit> Hits(Ray p_ray, float p_distance)
		{
			List<RaycastHit> l_hits = new List<RaycastHit>();
			foreach (GameObject l_go in Engine.s_objects.ToArray())
			{
				if (!l_go.activeInHierarchy)
					continue;
				foreach (Collider l_collider in l_go.GetComponents<Collider>())
				{
					float l_distance = l_collider.Intersect(p_ray);
					if (l_distance >= 0 && l_distance <= p_distance)
						l_hits.Add(new RaycastHit { m_collider = l_collider, m_distance = l_distance });
				}
			}
			return l_hits;
		}

		/// <summary>
		/// The nearest collider the ray meets within the distance.
		/// </summary>
		public static bool Raycast(Ray p_ray, out RaycastHit p_hit, float p_distance)
		{
			p_hit = new RaycastHit();
			bool l_found = false;
			foreach (RaycastHit l_hit in Hits(p_ray, p_distance))
			{
				if (!l_found || l_hit.m_distance < p_hit.m_distance)
					p_hit = l_hit;
				l_found = true;
			}
			return l_found;
		}

		public static RaycastHit[] RaycastAll(Vector3 p_origin, Vector3 p_direction, float p_distance)
		{
			return Hits(new Ray(p_origin, p_direction), p_distance).ToArray();
		}
	}

	public class Camera : Behaviour
	{
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public bool isOrthoGraphic;
		public float orthographicSize = 5;
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;
		public float depth;

		private static IEnumerable<Camera> Enabled()
		{
			foreach (GameObject l_go in Engine.s_objects.ToArray())
			{
				Camera l_camera = l_go.GetComponent<Camera>();
				if (l_camera != null && l_camera.m_enabled && l_go.activeInHierarchy)
					yield return l_camera;
			}
		}

		/// <summary>
		/// The first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (Camera l_camera in Enabled())
				{
					if (l_camera.gameObject.tag == "MainCamera")
						return l_camera;
				}
				return null;
			}
		}

		/// <summary>
		/// Every enabled camera, lowest depth first.
		/// </summary>
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> l_cameras = new List<Camera>(Enabled());
				l_cameras.Sort((a, b) => a.depth.CompareTo(b.depth));
				return l_cameras.ToArray();
			}
		}

		private float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// Half the view's height at the given distance in front of the camera.
		/// </summary>
		private float HalfHeight(float p_distance)
		{
			return isOrthoGraphic ? orthographicSize : p_distance * (float)Math.Tan(fieldOfView * Math.PI / 360);
		}

		public Vector3 WorldToScreenPoint(Vector3 p_position)
		{
			Vector3 l_local = transform.worldRotation.Transposed() * (p_position - transform.position);
			float l_half = HalfHeight(l_local.z);
			return new Vector3((l_local.x / (l_half * aspect) + 1) * 0.5f * Screen.width, (l_local.y / l_half + 1) * 0.5f * Screen.height, l_local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p_position)
		{
			float l_half = HalfHeight(p_position.z);
			Vector3 l_local = new Vector3((p_position.x / Screen.width * 2 - 1) * l_half * aspect, (p_position.y / Screen.height * 2 - 1) * l_half, p_position.z);
			return transform.position + transform.worldRotation * l_local;
		}

		public Ray ScreenPointToRay(Vector3 p_position)
		{
			Vector3 l_origin = ScreenToWorldPoint(new Vector3(p_position.x, p_position.y, nearClipPlane));
			return new Ray(l_origin, isOrthoGraphic ? transform.forward : l_origin - transform.position);
		}

		/// <summary>
		/// The screen rectangle of a mesh that lies in this camera's view, or null.
		/// </summary>
		internal Rect? ScreenRect(Transform p_transform, Mesh p_mesh)
		{
			float l_minX = float.MaxValue, l_minY = float.MaxValue, l_maxX = float.MinValue, l_maxY = float.MinValue;
			bool l_inDepth = false;
			foreach (Vector3 l_vertex in p_mesh.vertices)
			{
				Vector3 l_screen = WorldToScreenPoint(p_transform.TransformPoint(l_vertex));
				l_inDepth |= l_screen.z >= nearClipPlane && l_screen.z <= farClipPlane;
				l_minX = Math.Min(l_minX, l_screen.x);
				l_maxX = Math.Max(l_maxX, l_screen.x);
				l_minY = Math.Min(l_minY, l_screen.y);
				l_maxY = Math.Max(l_maxY, l_screen.y);
			}
			if (!l_inDepth || l_maxX <= 0 || l_maxY <= 0 || l_minX >= Screen.width || l_minY >= Screen.height)
				return null;
			return new Rect(l_minX, l_minY, l_maxX - l_minX, l_maxY - l_minY);
		}
	}

	/// <summary>
	/// Prints what it plays: the clip's name and the volume.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;

		public void Play()
		{
			// This stub only prints; Unity plays the clip's sound.
			Engine.Print("sound", (clip == null ? "(no clip)" : clip.name) + " volume " + volume.ToString(CultureInfo.InvariantCulture) + (loop ? " loop" : string.Empty));
		}
	}

	public class AnimationClip : Object
	{
		/// <summary>
		/// A clip without keys; it plays for one second.
		/// </summary>
		public float length { get { return 1; } }
	}

	public class AnimationState
	{
		public float time;
		public float speed = 1;
		public float length;
		public WrapMode wrapMode;

		public float normalizedTime
		{
			get { return length == 0 ? 0 : time / length; }
			set { time = value * length; }
		}
	}

	public class Animation : Behaviour
	{
		private readonly List<KeyValuePair<string, AnimationState>> m_states = new List<KeyValuePair<string, AnimationState>>();
		private AnimationState m_playing;
		private float m_playStart;

		public AnimationState this[string p_name]
		{
			get
			{
				foreach (KeyValuePair<string, AnimationState> l_state in m_states)
				{
					if (l_state.Key == p_name)
						return l_state.Value;
				}
				return null;
			}
		}

		public bool isPlaying
		{
			// Here a clip counts as playing only until one clip length has passed since Play, with
			// no regard to speed or wrapMode, so a looping clip stops counting as playing, unlike
			// in Unity.
			get { return m_playing != null && Engine.s_time - m_playStart < m_playing.length; }
		}

		public void AddClip(AnimationClip p_clip, string p_name)
		{
			AnimationState l_state = new AnimationState();
			l_state.length = p_clip.length;
			m_states.Add(new KeyValuePair<string, AnimationState>(p_name, l_state));
		}

		public int GetClipCount()
		{
			return m_states.Count;
		}

		/// <summary>
		/// Plays the first clip; false when there is none.
		/// </summary>
		public bool Play()
		{
			// Unity plays the component's default clip here, not the first one added.
			return m_states.Count > 0 && Play(m_states[0].Key);
		}

		public bool Play(string p_name)
		{
			AnimationState l_state = this[p_name];
			if (l_state == null)
				return false;
			m_playing = l_state;
			m_playStart = Engine.s_time;
			return true;
		}
	}
}

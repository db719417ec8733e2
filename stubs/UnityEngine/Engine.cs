// Stand-in for the Unity engine: the host side. The player drives frames, input and level loads
// through this class; the game never calls it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Each frame advances Time by this fixed step, so a run is repeatable.
		/// </summary>
		public const float FRAME_TIME = 0.02f;

		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> s_pendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Rect, string>> s_labels = new List<KeyValuePair<Rect, string>>();
		private static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();
		private static readonly Dictionary<string, int> s_levels = new Dictionary<string, int>();

		internal static string s_pendingLevel;
		internal static AsyncOperation s_pendingLoad;
		internal static string s_loadedLevel = string.Empty;
		internal static float s_time;
		internal static bool s_quitRequested;

		/// <summary>
		/// Where every printed line goes.
		/// </summary>
		public static TextWriter output = Console.Out;

		/// <summary>
		/// The device and its surroundings: PlayerPrefs file, device id, language and country,
		/// the web hosts mapped to loopback, the Resources folder.
		/// </summary>
		public static string prefsPath = "PlayerPrefs.txt";
		public static string deviceId = "device-0001";
		public static string language = "en";
		public static string country = "US";
		public static readonly Dictionary<string, string> webHosts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		public static string resourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static bool quitRequested { get { return s_quitRequested; } }

		internal static void Print(string p_kind, string p_text)
		{
			output.WriteLine("[" + p_kind + "] " + p_text);
		}

		/// <summary>
		/// Calls a message method by name, whatever its access, on the most derived type that
		/// declares it. An exception is printed and the frame goes on, as in Unity.
		/// </summary>
		internal static void SendMessage(MonoBehaviour p_target, string p_message, params object[] p_args)
		{
			Type l_type = p_target.GetType();
			(Type, string) l_key = (l_type, p_message);
			MethodInfo l_method;
			if (!s_messages.TryGetValue(l_key, out l_method))
			{
				for (Type l_t = l_type; l_t != null && l_t != typeof(MonoBehaviour) && l_method == null; l_t = l_t.BaseType)
				{
					foreach (MethodInfo l_m in l_t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (l_m.Name == p_message && l_m.GetParameters().Length == p_args.Length)
						{
							l_method = l_m;
							break;
						}
					}
				}
				s_messages[l_key] = l_method;
			}
			if (l_method == null)
				return;
			try
			{
				l_method.Invoke(p_target, p_args);
			}
			catch (TargetInvocationException l_e)
			{
				Print("exception", l_e.InnerException.ToString());
			}
		}

		private static bool IsRunnable(MonoBehaviour p_behaviour)
		{
			return !p_behaviour.m_destroyed && p_behaviour.m_enabled && p_behaviour.m_gameObject.activeInHierarchy;
		}

		private static void SendToAll(string p_message, bool p_startedOnly, params object[] p_args)
		{
			foreach (MonoBehaviour l_behaviour in s_behaviours.ToArray())
			{
				if (IsRunnable(l_behaviour) && (l_behaviour.m_started || !p_startedOnly))
					SendMessage(l_behaviour, p_message, p_args);
			}
		}

		/// <summary>
		/// Sets the first level without a frame, as Unity does for the first scene.
		/// </summary>
		public static void StartLevel(string p_level)
		{
			s_loadedLevel = p_level;
			LevelIndex(p_level);
			Print("level", p_level);
		}

		private static int LevelIndex(string p_level)
		{
			if (!s_levels.ContainsKey(p_level))
				s_levels[p_level] = s_levels.Count;
			return s_levels[p_level];
		}

		/// <summary>
		/// One frame: Start, Update, coroutines, LateUpdate, OnGUI, destroys, then a level load.
		/// </summary>
		public static void Frame()
		{
			Input.BeginFrame();
			for (int i = 0; i < s_behaviours.Count; i++)
			{
				MonoBehaviour l_behaviour = s_behaviours[i];
				if (!l_behaviour.m_started && IsRunnable(l_behaviour))
				{
					l_behaviour.m_started = true;
					SendMessage(l_behaviour, "Start");
				}
			}
			SendToAll("Update", true);
			foreach (Coroutine l_coroutine in s_coroutines.ToArray())
			{
				if (!Object.IsAlive(l_coroutine.m_owner))
					s_coroutines.Remove(l_coroutine);
				else if (IsRunnable(l_coroutine.m_owner) && l_coroutine.IsReady())
					l_coroutine.Step();
			}
			SendToAll("LateUpdate", true);
			s_labels.Clear();
			SendToAll("OnGUI", true);
			ProcessDestroys();
			if (s_pendingLevel != null)
				LoadPendingLevel();
			Input.EndFrame();
			s_time += FRAME_TIME;
		}

		private static void ProcessDestroys()
		{
			while (s_pendingDestroy.Count > 0)
			{
				Object l_obj = s_pendingDestroy[0];
				s_pendingDestroy.RemoveAt(0);
				if (l_obj is GameObject)
					DestroyObject((GameObject)l_obj);
				else if (l_obj is Component && Object.IsAlive(l_obj))
					DestroyComponent((Component)l_obj);
			}
		}

		private static void DestroyObject(GameObject p_go)
		{
			if (p_go.m_destroyed)
				return;
			foreach (Transform l_child in p_go.transform.m_children.ToArray())
				DestroyObject(l_child.m_gameObject);
			foreach (Component l_component in p_go.m_components.ToArray())
				DestroyComponent(l_component);
			if (p_go.transform.m_parent != null)
				p_go.transform.m_parent.m_children.Remove(p_go.transform);
			p_go.m_destroyed = true;
			s_objects.Remove(p_go);
		}

		private static void DestroyComponent(Component p_component)
		{
			MonoBehaviour l_behaviour = p_component as MonoBehaviour;
			if (l_behaviour != null)
			{
				SendMessage(l_behaviour, "OnDisable");
				SendMessage(l_behaviour, "OnDestroy");
				s_behaviours.Remove(l_behaviour);
			}
			p_component.m_destroyed = true;
			p_component.m_gameObject.m_components.Remove(p_component);
		}

		/// <summary>
		/// Destroys every root not kept with DontDestroyOnLoad, then tells each live behaviour.
		/// </summary>
		private static void LoadPendingLevel()
		{
			string l_level = s_pendingLevel;
			s_pendingLevel = null;
			foreach (GameObject l_go in s_objects.ToArray())
			{
				if (l_go.transform.m_parent == null && !l_go.m_keepOnLoad)
					DestroyObject(l_go);
			}
			s_loadedLevel = l_level;
			Print("level", l_level);
			if (s_pendingLoad != null)
				s_pendingLoad.m_isDone = true;
			s_pendingLoad = null;
			SendToAll("OnLevelWasLoaded", false, LevelIndex(l_level));
			ProcessDestroys();
		}

		/// <summary>
		/// What Unity does on quit: OnApplicationQuit to every behaviour, then PlayerPrefs saved.
		/// </summary>
		public static void Quit()
		{
			SendToAll("OnApplicationQuit", false);
			PlayerPrefs.Save();
		}

		// Input from the host: one pointer and keys.
		public static void Press(Vector2 p_position) { Input.HostPress(p_position); }
		public static void Move(Vector2 p_position) { Input.HostMove(p_position); }
		public static void Release() { Input.HostRelease(); }
		public static void PressKey(KeyCode p_key) { Input.HostKey(p_key); }

		/// <summary>
		/// What a camera draws: each active object with an enabled, not fully transparent mesh
		/// renderer whose mesh lies in the camera's view, with its screen rectangle.
		/// </summary>
		public static List<VisibleObject> VisibleObjects()
		{
			List<VisibleObject> l_visible = new List<VisibleObject>();
			foreach (Camera l_camera in Camera.allCameras)
			{
				foreach (GameObject l_go in s_objects.ToArray())
				{
					MeshRenderer l_renderer = l_go.GetComponent<MeshRenderer>();
					MeshFilter l_filter = l_go.GetComponent<MeshFilter>();
					if (!l_go.activeInHierarchy || l_renderer == null || !l_renderer.enabled || l_filter == null || l_filter.sharedMesh == null)
						continue;
					Material l_material = l_renderer.m_material ?? l_renderer.sharedMaterial;
					if (l_material != null && l_material.color.a == 0)
						continue;
					Rect? l_rect = l_camera.ScreenRect(l_go.transform, l_filter.sharedMesh);
					if (l_rect == null)
						continue;
					VisibleObject l_object = new VisibleObject();
					l_object.camera = l_camera.name;
					l_object.path = PathOf(l_go.transform);
					l_object.rect = l_rect.Value;
					l_object.texture = l_material == null ? "-" : (l_material.mainTexture != null ? l_material.mainTexture.name : l_material.name);
					l_visible.Add(l_object);
				}
			}
			return l_visible;
		}

		/// <summary>
		/// The texts GUILayout.Label drew in the last frame, each with its area.
		/// </summary>
		public static List<KeyValuePair<Rect, string>> Labels()
		{
			return new List<KeyValuePair<Rect, string>>(s_labels);
		}

		private static string PathOf(Transform p_transform)
		{
			return p_transform.m_parent == null ? p_transform.name : PathOf(p_transform.m_parent) + "/" + p_transform.name;
		}
	}

	public sealed class VisibleObject
	{
		public string camera;
		public string path;
		public Rect rect;
		public string texture;
	}
}

// Stand-in for the Unity engine and the Android device: the static services the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return Engine.s_time; } }
		/// <summary>
		/// Always the fixed frame step, where Unity gives the real time the last frame took.
		/// </summary>
		public static float deltaTime { get { return Engine.FRAME_TIME; } }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is always 480 by 320 here, where Unity reports the device's real resolution.
		/// </summary>
		public static int width { get { return 480; } }
		public static int height { get { return 320; } }
	}

	public static class Debug
	{
		public static void Log(object p_message) { Engine.Print("log", "" + p_message); }
		public static void LogError(object p_message) { Engine.Print("error", "" + p_message); }
	}

	public static class Mathf
	{
		public static float Abs(float p_value) { return Math.Abs(p_value); }
		public static float Sign(float p_value) { return p_value >= 0 ? 1 : -1; }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return Engine.deviceId; } }
	}

	public struct NetworkPlayer
	{
		/// <summary>
		/// Always the loopback address, where Unity gives the device's own network address.
		/// </summary>
		public string ipAddress { get { return "127.0.0.1"; } }
	}

	public static class Network
	{
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }
	}

	/// <summary>
	/// The Android player: not the editor; URLs opened and the quit request are printed.
	/// </summary>
	public static class Application
	{
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>
		/// Always reachable over a local network, where Unity reports the device's real connection
		/// state.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static string loadedLevelName { get { return Engine.s_loadedLevel; } }

		public static void LoadLevel(string p_level)
		{
			Engine.s_pendingLevel = p_level;
		}

		public static AsyncOperation LoadLevelAsync(string p_level)
		{
			Engine.s_pendingLevel = p_level;
			Engine.s_pendingLoad = new AsyncOperation();
			return Engine.s_pendingLoad;
		}

		public static void OpenURL(string p_url)
		{
			Engine.Print("url", p_url);
		}

		public static void Quit()
		{
			Engine.Print("quit", "application quit");
			Engine.s_quitRequested = true;
		}
	}

	/// <summary>
	/// Kept in the file the device settings name; written on Save and when the player quits.
	/// </summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> s_values;

		private static Dictionary<string, object> values
		{
			get
			{
				if (s_values == null)
				{
					s_values = new Dictionary<string, object>();
					if (File.Exists(Engine.prefsPath))
					{
						foreach (string l_line in File.ReadAllLines(Engine.prefsPath))
						{
							string[] l_parts = l_line.Split('\t');
							if (l_parts.Length != 3)
								continue;
							string l_value = Unescape(l_parts[2]);
							if (l_parts[0] == "i")
								s_values[l_parts[1]] = int.Parse(l_value, CultureInfo.InvariantCulture);
							else if (l_parts[0] == "f")
								s_values[l_parts[1]] = float.Parse(l_value, CultureInfo.InvariantCulture);
							else
								s_values[l_parts[1]] = l_value;
						}
					}
				}
				return s_values;
			}
		}

		public static int GetInt(string p_key) { return GetInt(p_key, 0); }
		public static int GetInt(string p_key, int p_default)
		{
			object l_value;
			return values.TryGetValue(p_key, out l_value) && l_value is int ? (int)l_value : p_default;
		}
		public static float GetFloat(string p_key) { return GetFloat(p_key, 0); }
		public static float GetFloat(string p_key, float p_default)
		{
			object l_value;
			return values.TryGetValue(p_key, out l_value) && l_value is float ? (float)l_value : p_default;
		}
		public static string GetString(string p_key) { return GetString(p_key, string.Empty); }
		public static string GetString(string p_key, string p_default)
		{
			object l_value;
			return values.TryGetValue(p_key, out l_value) && l_value is string ? (string)l_value : p_default;
		}
		public static void SetInt(string p_key, int p_value) { values[p_key] = p_value; }
		public static void SetFloat(string p_key, float p_value) { values[p_key] = p_value; }
		public static void SetString(string p_key, string p_value) { values[p_key] = p_value; }
		public static void DeleteAll() { values.Clear(); }

		public static void Save()
		{
			StringBuilder l_text = new StringBuilder();
			foreach (KeyValuePair<string, object> l_pair in values)
			{
				string l_type = l_pair.Value is int ? "i" : (l_pair.Value is float ? "f" : "s");
				l_text.Append(l_type + "\t" + l_pair.Key + "\t" + Escape(Convert.ToString(l_pair.Value, CultureInfo.InvariantCulture)) + "\n");
			}
			File.WriteAllText(Engine.prefsPath, l_text.ToString());
		}

		private static string Escape(string p_text)
		{
			return p_text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
		}

		private static string Unescape(string p_text)
		{
			StringBuilder l_text = new StringBuilder();
			for (int i = 0; i < p_text.Length; i++)
			{
				if (p_text[i] == '\\' && i + 1 < p_text.Length)
				{
					i++;
					l_text.Append(p_text[i] == 't' ? '\t' : (p_text[i] == 'n' ? '\n' : p_text[i]));
				}
				else
					l_text.Append(p_text[i]);
			}
			return l_text.ToString();
		}
	}

	/// <summary>
	/// One pointer, seen as touch 0 and as mouse button 0 (as on Android), and keys.
	/// </summary>
	public static class Input
	{
		private static bool s_down;
		private static bool s_wasDown;
		private static bool s_released;
		private static bool s_moved;
		private static Vector2 s_position;
		private static Vector2 s_lastPosition;
		private static readonly List<KeyCode> s_pendingKeys = new List<KeyCode>();
		private static readonly List<KeyCode> s_keysDown = new List<KeyCode>();
		private static readonly List<KeyCode> s_keysUp = new List<KeyCode>();
		private static Touch[] s_touches = new Touch[0];

		public static bool multiTouchEnabled { get; set; }
		/// <summary>
		/// Always empty, where Unity gives the characters typed during the frame.
		/// </summary>
		public static string inputString { get { return string.Empty; } }
		public static Vector3 mousePosition { get { return s_position; } }
		public static int touchCount { get { return s_touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }

		public static Touch GetTouch(int p_index) { return s_touches[p_index]; }
		public static bool GetMouseButton(int p_button) { return p_button == 0 && s_down; }
		public static bool GetKeyDown(KeyCode p_key) { return s_keysDown.Contains(p_key); }
		public static bool GetKeyUp(KeyCode p_key) { return s_keysUp.Contains(p_key); }

		internal static void HostPress(Vector2 p_position) { s_down = true; s_position = p_position; s_lastPosition = p_position; }
		internal static void HostMove(Vector2 p_position) { s_position = p_position; s_moved = true; }
		internal static void HostRelease() { s_down = false; s_released = true; }
		internal static void HostKey(KeyCode p_key) { s_pendingKeys.Add(p_key); }

		internal static void BeginFrame()
		{
			s_keysUp.Clear();
			s_keysUp.AddRange(s_keysDown);
			s_keysDown.Clear();
			s_keysDown.AddRange(s_pendingKeys);
			s_pendingKeys.Clear();

			Touch l_touch = new Touch();
			l_touch.position = s_position;
			l_touch.deltaPosition = s_position - s_lastPosition;
			if (s_down && !s_wasDown)
				l_touch.phase = TouchPhase.Began;
			else if (s_down)
				l_touch.phase = s_moved ? TouchPhase.Moved : TouchPhase.Stationary;
			else
				l_touch.phase = TouchPhase.Ended;
			s_touches = s_down || s_released ? new Touch[] { l_touch } : new Touch[0];
		}

		internal static void EndFrame()
		{
			s_wasDown = s_down;
			s_released = false;
			s_moved = false;
			s_lastPosition = s_position;
		}
	}

	public class TouchScreenKeyboard
	{
		public bool active;
		public string text = string.Empty;

		/// <summary>
		/// Shows nothing, and text and active never change afterwards, where Unity's keyboard takes
		/// the user's typing and turns inactive when closed.
		/// </summary>
		public static TouchScreenKeyboard Open(string p_text, TouchScreenKeyboardType p_type)
		{
			TouchScreenKeyboard l_keyboard = new TouchScreenKeyboard();
			l_keyboard.text = p_text;
			l_keyboard.active = true;
			return l_keyboard;
		}
	}

	public class YieldInstruction
	{
		internal virtual bool IsDone() { return true; }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		private readonly float m_until;

		public WaitForSeconds(float p_seconds) { m_until = Engine.s_time + p_seconds; }
		internal override bool IsDone() { return Engine.s_time >= m_until - 0.0001f; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_isDone;

		public bool isDone { get { return m_isDone; } }
		internal override bool IsDone() { return m_isDone; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		private readonly IEnumerator m_routine;
		private bool m_finished;

		internal Coroutine(MonoBehaviour p_owner, IEnumerator p_routine)
		{
			m_owner = p_owner;
			m_routine = p_routine;
		}

		internal override bool IsDone() { return m_finished; }

		internal bool IsReady()
		{
			YieldInstruction l_wait = m_routine.Current as YieldInstruction;
			return l_wait == null || l_wait.IsDone();
		}

		internal void Step()
		{
			try
			{
				m_finished = !m_routine.MoveNext();
			}
			catch (Exception l_e)
			{
				Engine.Print("exception", l_e.ToString());
				m_finished = true;
			}
			if (m_finished)
				Engine.s_coroutines.Remove(this);
		}
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public Font font;
		public TextAnchor alignment;
		public bool wordWrap;
		public float fixedWidth;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin
	{
		public GUIStyle verticalScrollbar = new GUIStyle();
	}

	public sealed class GUILayoutOption
	{
	}

	public static class GUI
	{
		private static readonly GUISkin s_skin = new GUISkin();

		public static GUISkin skin { get { return s_skin; } }

		/// <summary>
		/// Draws nothing, where Unity draws the texture into the rectangle.
		/// </summary>
		public static void DrawTexture(Rect p_position, Texture p_image)
		{
		}
	}

	/// <summary>
	/// Records each label's text with its area, for the player's screen listing.
	/// </summary>
	public static class GUILayout
	{
		private static readonly Stack<Rect> s_areas = new Stack<Rect>();

		public static void BeginArea(Rect p_area) { s_areas.Push(p_area); }
		public static void EndArea() { if (s_areas.Count > 0) s_areas.Pop(); }
		/// <summary>
		/// Returns the given position unchanged, where Unity returns it moved by the user's
		/// scrolling.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 p_scrollPosition, params GUILayoutOption[] p_options) { return p_scrollPosition; }
		public static void EndScrollView() { }
		public static GUILayoutOption Width(float p_width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float p_height) { return new GUILayoutOption(); }

		public static void Label(string p_text, GUIStyle p_style, params GUILayoutOption[] p_options)
		{
			Engine.s_labels.Add(new KeyValuePair<Rect, string>(s_areas.Count > 0 ? s_areas.Peek() : new Rect(), p_text));
		}
	}
}

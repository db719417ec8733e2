// The host: a console player that does what Unity does for the game (loads the first level,
// creates the game's framework object and runs frames) and plays an input script.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Frames a tap holds the pointer down, and frames it runs after letting go so that the
	/// game has handled the click.
	/// </summary>
	private const int TAP_HOLD_FRAMES = 2;
	private const int SETTLE_FRAMES = 8;

	/// <summary>
	/// Plays the script named by the first argument, or standard input. Settings come from the
	/// environment: PLAYER_PREFS, PLAYER_DEVICE_ID, PLAYER_LANGUAGE, PLAYER_COUNTRY,
	/// PLAYER_WEB_HOSTS, PLAYER_RESOURCES.
	/// </summary>
	public static int Main(string[] p_args)
	{
		Dictionary<string, string> l_settings = new Dictionary<string, string>();
		foreach (string l_name in new[] { "PLAYER_PREFS", "PLAYER_DEVICE_ID", "PLAYER_LANGUAGE", "PLAYER_COUNTRY", "PLAYER_WEB_HOSTS", "PLAYER_RESOURCES" })
		{
			string l_value = Environment.GetEnvironmentVariable(l_name);
			if (!string.IsNullOrEmpty(l_value))
				l_settings[l_name] = l_value;
		}
		using (TextReader l_script = p_args.Length > 0 ? new StreamReader(p_args[0]) : Console.In)
			Run(l_script, Console.Out, l_settings);
		return 0;
	}

	public static void Run(TextReader p_script, TextWriter p_output, IDictionary<string, string> p_settings)
	{
		Engine.output = p_output;
		string l_value;
		if (p_settings.TryGetValue("PLAYER_PREFS", out l_value))
			Engine.prefsPath = l_value;
		if (p_settings.TryGetValue("PLAYER_DEVICE_ID", out l_value))
			Engine.deviceId = l_value;
		if (p_settings.TryGetValue("PLAYER_LANGUAGE", out l_value))
			Engine.language = l_value;
		if (p_settings.TryGetValue("PLAYER_COUNTRY", out l_value))
			Engine.country = l_value;
		if (p_settings.TryGetValue("PLAYER_RESOURCES", out l_value))
			Engine.resourcesPath = l_value;
		if (p_settings.TryGetValue("PLAYER_WEB_HOSTS", out l_value))
		{
			foreach (string l_pair in l_value.Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] l_parts = l_pair.Split('=');
				Engine.webHosts[l_parts[0].Trim()] = l_parts[1].Trim();
			}
		}

		Engine.StartLevel("LoadingScene");
		Game.GetInstance();

		string l_line;
		while (!Engine.quitRequested && (l_line = p_script.ReadLine()) != null)
		{
			l_line = l_line.Trim();
			if (l_line.Length == 0 || l_line.StartsWith("#"))
				continue;
			p_output.WriteLine("[player] " + l_line);
			if (!Play(l_line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
				break;
		}
		Engine.Quit();
	}

	/// <summary>
	/// Plays one command; false for quit.
	/// </summary>
	private static bool Play(string[] p_command)
	{
		Vector2 l_point;
		Vector2 l_target;
		switch (p_command[0])
		{
			case "wait":
				Frames((int)Math.Round(float.Parse(p_command[1], CultureInfo.InvariantCulture) / Engine.FRAME_TIME));
				break;
			case "tap":
				if (!Point(p_command, 1, out l_point))
					break;
				Engine.Press(l_point);
				Frames(TAP_HOLD_FRAMES);
				Engine.Release();
				Frames(SETTLE_FRAMES);
				break;
			case "press":
				if (Point(p_command, 1, out l_point))
				{
					Engine.Press(l_point);
					Frames(1);
				}
				break;
			case "move":
				if (Point(p_command, 1, out l_point))
				{
					Engine.Move(l_point);
					Frames(1);
				}
				break;
			case "release":
				Engine.Release();
				Frames(1);
				break;
			case "drag":
				if (!Point(p_command, 1, out l_point) || !Point(p_command, 2, out l_target))
					break;
				Engine.Press(l_point);
				Frames(TAP_HOLD_FRAMES);
				for (int i = 1; i <= 5; i++)
				{
					Engine.Move(new Vector2(l_point.x + (l_target.x - l_point.x) * i / 5, l_point.y + (l_target.y - l_point.y) * i / 5));
					Frames(1);
				}
				Engine.Release();
				Frames(SETTLE_FRAMES);
				break;
			case "key":
				Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), p_command[1], true));
				Frames(SETTLE_FRAMES);
				break;
			case "screen":
				Screen();
				break;
			case "quit":
				return false;
			default:
				Engine.output.WriteLine("[player] unknown command: " + p_command[0]);
				break;
		}
		return true;
	}

	private static void Frames(int p_count)
	{
		for (int i = 0; i < p_count && !Engine.quitRequested; i++)
			Engine.Frame();
	}

	/// <summary>
	/// The point a command names: "X Y" for tap, press and move, else the name of a visible object
	/// (the end of its path, or of a parent's path) or "X,Y", one for each argument of drag.
	/// </summary>
	private static bool Point(string[] p_command, int p_index, out Vector2 p_point)
	{
		string l_token = p_command.Length == 3 && p_command[0] != "drag" ? p_command[1] + "," + p_command[2] : (p_command.Length > p_index ? p_command[p_index] : null);
		p_point = new Vector2();
		if (l_token == null)
		{
			Engine.output.WriteLine("[player] missing point");
			return false;
		}
		string[] l_xy = l_token.Split(',');
		float l_x, l_y;
		if (l_xy.Length == 2 && float.TryParse(l_xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out l_x)
			&& float.TryParse(l_xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out l_y))
		{
			p_point = new Vector2(l_x, l_y);
			return true;
		}
		List<VisibleObject> l_found = new List<VisibleObject>();
		foreach (VisibleObject l_object in Engine.VisibleObjects())
		{
			// An object is also found by the name of a parent it is drawn under, such as a
			// matchstick by its own name when its mesh is a child.
			string l_path = "/" + l_object.path + "/";
			if (l_path.Contains("/" + l_token + "/"))
				l_found.Add(l_object);
		}
		if (l_found.Count != 1)
		{
			List<string> l_paths = l_found.ConvertAll(o => o.path);
			Engine.output.WriteLine("[player] " + (l_found.Count == 0 ? "not visible: " + l_token : "ambiguous " + l_token + ": " + string.Join(", ", l_paths)));
			return false;
		}
		Rect l_rect = l_found[0].rect;
		p_point = new Vector2(l_rect.x + l_rect.width / 2, l_rect.y + l_rect.height / 2);
		return true;
	}

	/// <summary>
	/// Each camera's visible objects with their screen rectangles and textures, then the labels.
	/// </summary>
	private static void Screen()
	{
		string l_camera = null;
		foreach (VisibleObject l_object in Engine.VisibleObjects())
		{
			if (l_object.camera != l_camera)
			{
				l_camera = l_object.camera;
				Engine.output.WriteLine("[screen] camera " + l_camera);
			}
			Engine.output.WriteLine("[screen]   " + l_object.path + " " + Format(l_object.rect) + " " + l_object.texture);
		}
		foreach (KeyValuePair<Rect, string> l_label in Engine.Labels())
		{
			if (l_label.Value != null && l_label.Value.Trim().Length > 0)
			{
				// GUI areas count y from the top; the listing counts it from the bottom, as touches do.
				Rect l_area = l_label.Key;
				l_area.y = UnityEngine.Screen.height - l_area.y - l_area.height;
				Engine.output.WriteLine("[screen] label " + Format(l_area) + " \"" + l_label.Value.Replace("\n", "\\n") + "\"");
			}
		}
	}

	private static string Format(Rect p_rect)
	{
		return string.Format(CultureInfo.InvariantCulture, "({0:0},{1:0} {2:0}x{3:0})", p_rect.x, p_rect.y, p_rect.width, p_rect.height);
	}
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Runs the player as the user does, each run in a fresh process: the input script in, the
/// printed lines out. A fresh PlayerPrefs file per run unless one is given.
/// </summary>
public static class PlayerRun
{
	public static string NewPrefs()
	{
		return Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
	}

	/// <summary>
	/// A new PlayerPrefs file holding the given entries, written "i key value;i key value".
	/// </summary>
	public static string Prefs(string p_entries)
	{
		string l_prefs = NewPrefs();
		File.WriteAllText(l_prefs, p_entries.Replace(" ", "\t").Replace(";", "\n") + "\n");
		return l_prefs;
	}

	public static string Play(string p_script, string p_prefs = null, IDictionary<string, string> p_settings = null)
	{
		ProcessStartInfo l_start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet");
		l_start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
		l_start.RedirectStandardInput = true;
		l_start.RedirectStandardOutput = true;
		l_start.Environment["PLAYER_PREFS"] = p_prefs ?? NewPrefs();
		if (p_settings != null)
		{
			foreach (KeyValuePair<string, string> l_setting in p_settings)
				l_start.Environment[l_setting.Key] = l_setting.Value;
		}
		using (Process l_player = Process.Start(l_start))
		{
			l_player.StandardInput.Write(p_script.Replace(";", "\n"));
			l_player.StandardInput.Close();
			string l_output = l_player.StandardOutput.ReadToEnd();
			l_player.WaitForExit();
			return l_output;
		}
	}

	/// <summary>
	/// The output split at each screen command: element 0 is what came before the first; each
	/// element runs up to the next screen command.
	/// </summary>
	public static string[] Screens(string p_output)
	{
		return p_output.Split("[player] screen");
	}

	/// <summary>
	/// Only the listing a screen command printed, without what the next commands printed.
	/// </summary>
	public static string Listing(string[] p_screens, int p_index)
	{
		string l_screen = p_screens[p_index];
		int l_end = l_screen.IndexOf("[player]");
		return l_end < 0 ? l_screen : l_screen.Substring(0, l_end);
	}

	public static string LastListing(string p_output)
	{
		string[] l_screens = Screens(p_output);
		return Listing(l_screens, l_screens.Length - 1);
	}
}

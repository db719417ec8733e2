using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

/// <summary>
/// A fresh copy of the game, its stand-ins and the player in a load context of their own, so a
/// test can play a script in this process and then call the game's classes directly.
/// </summary>
public sealed class IsolatedGame
{
	private static readonly string[] GAME_ASSEMBLIES = { "UnityEngine", "Plugins", "Assembly-CSharp", "Player" };

	private sealed class GameContext : AssemblyLoadContext
	{
		protected override Assembly Load(AssemblyName p_name)
		{
			return Array.IndexOf(GAME_ASSEMBLIES, p_name.Name) < 0 ? null : LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, p_name.Name + ".dll"));
		}
	}

	private readonly GameContext m_context = new GameContext();

	public Type Type(string p_name)
	{
		foreach (string l_assembly in GAME_ASSEMBLIES)
		{
			Type l_type = m_context.LoadFromAssemblyName(new AssemblyName(l_assembly)).GetType(p_name);
			if (l_type != null)
				return l_type;
		}
		return null;
	}

	public object Static(string p_type, string p_property)
	{
		return Type(p_type).GetProperty(p_property).GetValue(null);
	}

	public string Play(string p_script, string p_prefs, IDictionary<string, string> p_settings = null)
	{
		Dictionary<string, string> l_settings = new Dictionary<string, string>(p_settings ?? new Dictionary<string, string>());
		l_settings["PLAYER_PREFS"] = p_prefs;
		StringWriter l_output = new StringWriter();
		Type("Program").GetMethod("Run").Invoke(null, new object[] { new StringReader(p_script.Replace(";", "\n")), l_output, l_settings });
		return l_output.ToString();
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// Reads a shipped level file the way a player reads the board: the sticks of each section, and
/// the player commands that turn the puzzle into one of its solutions.
/// </summary>
public static class Levels
{
	public static List<HashSet<(int x, int y)>> Sections(string p_level)
	{
		string l_text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "levels", p_level + ".txt"));
		List<HashSet<(int, int)>> l_sections = new List<HashSet<(int, int)>>();
		int l_row = 0;
		bool l_inSection = false;
		foreach (string l_line in l_text.Split('\n'))
		{
			if (l_line.Trim().Length == 0)
			{
				l_inSection = false;
				continue;
			}
			if (!l_inSection)
			{
				l_sections.Add(new HashSet<(int, int)>());
				l_inSection = true;
				l_row = 0;
			}
			for (int x = 0; x < l_line.Length; x++)
			{
				if ("-|".IndexOf(l_line[x]) >= 0)
					l_sections[l_sections.Count - 1].Add((x, l_row));
			}
			l_row++;
		}
		return l_sections;
	}

	/// <summary>
	/// Drags each stick that is not in the solution onto a solution edge that is free, or taps
	/// it for a removal level.
	/// </summary>
	public static string Solve(int p_level, int p_solution = 0)
	{
		List<HashSet<(int x, int y)>> l_sections = Sections("level_" + p_level);
		HashSet<(int x, int y)> l_puzzle = l_sections[1], l_answer = l_sections[2 + p_solution];
		List<(int x, int y)> l_from = l_puzzle.Except(l_answer).ToList();
		List<(int x, int y)> l_to = l_answer.Except(l_puzzle).ToList();
		if (l_to.Count == 0)
			return string.Join(";", l_from.Select(s => "tap matchStick" + s.x + "_" + s.y));
		return string.Join(";", l_from.Zip(l_to, (f, t) => "drag matchStick" + f.x + "_" + f.y + " edge" + t.x + "_" + t.y));
	}
}

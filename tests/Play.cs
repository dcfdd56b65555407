using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

/// <summary>
/// Runs the example as a player does: a fresh game in its own folder (where its prefs file lives),
/// the commands on standard input, and what it printed.
/// </summary>
public class Play {
	public readonly string folder = Directory.CreateTempSubdirectory("game").FullName;
	public string output;

	public static readonly string[] TutorialOff = { "tap Settings", "tap TutorialToggle", "tap Back" };
	/// <summary>A round with the tutorial off, to GameOver at 4 points.</summary>
	public static readonly string[] Round = [.. TutorialOff, "tap Start", "wait 15"];
	/// <summary>From Settings, Restore with c held: the Cheat panel.</summary>
	public static readonly string[] Cheats = { "press c", "tap Restore", "release c" };

	/// <summary>
	/// A round steered step by step: W waits, P presses (dashes), R releases.
	/// </summary>
	public static string[] Steer (string steps) {
		List<string> commands = new List<string>();
		foreach (char step in steps) {
			if (step != 'W') commands.Add(step == 'P' ? "press mouse" : "release mouse");
			commands.Add(step == 'W' ? "wait 0.4" : "wait 0.3");
		}
		return commands.ToArray();
	}

	/// <summary>
	/// Plays the commands, given one by one or in arrays, in a new run of the game in this folder.
	/// </summary>
	public Play Run (params object[] parts) {
		List<string> commands = new List<string>();
		foreach (object part in parts) {
			if (part is string[] many) commands.AddRange(many);
			else commands.Add((string)part);
		}
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll")) {
			WorkingDirectory = folder, RedirectStandardInput = true, RedirectStandardOutput = true
		};
		using (Process process = Process.Start(start)) {
			process.StandardInput.Write(string.Join("\n", commands) + "\n");
			process.StandardInput.Close();
			output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
		}
		return this;
	}

	/// <summary>
	/// What the n-th "show" printed (from the end when n is negative).
	/// </summary>
	public string Screen (int n = -1) {
		string[] screens = Regex.Split(output, "^> show$", RegexOptions.Multiline);
		string screen = screens[n < 0 ? screens.Length + n : n + 1];
		int next = screen.IndexOf("\n> ", StringComparison.Ordinal);
		return next < 0 ? screen : screen.Substring(0, next);
	}

	public string Prefs { get { return File.ReadAllText(Path.Combine(folder, "PlayerPrefs.txt")); } }
}

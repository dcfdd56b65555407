using System;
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

	public Play Run (params string[] commands) {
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

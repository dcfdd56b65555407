// The host program: does the engine's part (loads the scene, runs the frames, turns a player's typed
// commands into input) and prints what the screen shows as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program {
	/// <summary>
	/// Key names that press and release accept; "mouse" is also passed on to the tutorial dash.
	/// </summary>
	static readonly string[] Keys = { "mouse", "escape", "return", "pause", "c" };

	public static void Main () {
		// Invariant culture makes float.TryParse read "0.5" with a dot on any machine, and makes
		// printed vectors and colours use dots.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scene.Build();
		// Half a second of frames lets Start and the first Updates run before the first command is
		// read.
		Run(0.5f);
		string line;
		while (!Application.hasQuit && (line = Console.ReadLine()) != null) {
			if (line.Trim() == string.Empty) continue;
			Console.WriteLine("> " + line.Trim());
			// The line splits into at most two words, the command and the rest, so "send AddCoin
			// 5" gives "send" and "AddCoin 5".
			Execute(line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries));
		}
		if (Application.hasQuit) Console.WriteLine("The game quit.");
	}

	static void Run (float seconds) {
		// The frame count is rounded to the nearest whole frame: at a step of 0.02 s, 0.5 s gives
		// floor(25 + 0.5) = 25 frames. A zero or negative time runs no frame, and the loop stops
		// early once the game quits.
		for (int n = Mathf.FloorToInt(seconds / Time.deltaTime + 0.5f); n > 0 && !Application.hasQuit; n--) Engine.Frame();
	}

	/// <summary>
	/// The active object of that name, searched through the whole scene in order.
	/// </summary>
	static GameObject Find (string name) {
		List<GameObject> found = new List<GameObject>();
		// With no list of lines, Collect only gathers objects, depth first from each root. The
		// first object with the name wins, and a name that is absent or only inactive gives null.
		foreach (GameObject root in Engine.Roots) Collect(root.transform, found, 0, null);
		return found.Find(go => go.name == name);
	}

	static void Collect (Transform t, List<GameObject> found, int depth, List<string> lines) {
		// An inactive object hides its whole subtree, from both the search and the listing.
		if (!t.gameObject.activeInHierarchy) return;
		found?.Add(t.gameObject);
		// Each nesting level indents the line by two more spaces.
		lines?.Add(new string(' ', depth * 2) + Describe(t.gameObject));
		foreach (Transform child in t) Collect(child, found, depth + 1, lines);
	}

	static string Describe (GameObject go) {
		string line = go.name;
		Text text = go.GetComponent<Text>();
		Image image = go.GetComponent<Image>();
		// Newlines are escaped so that each object stays on one line of the listing.
		if (text && text.text != string.Empty) line += " \"" + text.text.Replace("\n", "\\n") + "\"";
		if (image && image.sprite) line += " [" + image.sprite.name + "]";
		// Any Text or Image colour with alpha below 1 is marked dim.
		if ((text && text.color.a < 1) || (image && image.color.a < 1)) line += " (dim)";
		return line;
	}

	static void Execute (string[] words) {
		// With no argument, the target stays null and no search runs.
		string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
		GameObject target = arg == string.Empty ? null : Find(arg);
		switch (words[0]) {
			case "tap":
				if (target == null) { Console.WriteLine("No active object named " + arg); return; }
				Engine.Post(() => Tap(target));
				Run(0.1f);
				return;
			case "press":
			case "release":
				if (Array.IndexOf(Keys, arg) < 0) { Console.WriteLine("Keys: " + string.Join(", ", Keys)); return; }
				Input.SetKey(arg, words[0] == "press");
				// The mouse also goes to TutorialDash as a posted event, so it runs inside the
				// next frame like the other input.
				if (arg == "mouse") Engine.Post(() => Scene.gameControl.TutorialDash(words[0] == "press"));
				Run(0.1f);
				return;
			case "drag":
				float dx;
				if (!Scene.inventory || !Scene.inventory.gameObject.activeInHierarchy || !float.TryParse(arg, out dx)) { Console.WriteLine("drag DX, with the Inventory shown"); return; }
				Drag(dx);
				return;
			case "wait":
				float seconds;
				if (!float.TryParse(arg, out seconds)) { Console.WriteLine("wait SECONDS"); return; }
				Run(seconds);
				return;
			case "show":
				List<string> lines = new List<string>();
				// Each panel under the menu starts again at depth 0. The Menu object itself is not
				// listed, and inactive panels are left out.
				foreach (Transform panel in Scene.menu.transform) Collect(panel, null, 0, lines);
				Console.WriteLine(string.Join("\n", lines));
				return;
			case "inspect":
				if (target == null) { Console.WriteLine("No active object named " + arg); return; }
				Inspect(target);
				return;
			case "send":
				string[] parts = arg.Split(' ');
				int number;
				// "send AddCoin 5" sends the int 5, and "send X abc" sends the string "abc". With
				// no second part it sends null, and any parts after the second are dropped.
				object value = parts.Length < 2 ? null : int.TryParse(parts[1], out number) ? number : parts[1];
				Engine.Post(() => Scene.gameControl.gameObject.SendMessage(parts[0], value));
				Run(0.1f);
				return;
			case "pause":
			case "resume":
				Engine.Post(() => {
					foreach (GameObject root in Engine.Roots) root.BroadcastMessage("OnApplicationPause", words[0] == "pause");
				});
				Run(0.1f);
				return;
		}
		// This is reached only when no case returned.
		Console.WriteLine("Unknown command: " + words[0] + " (tap, press, release, drag, wait, show, inspect, send, pause, resume)");
	}

	/// <summary>
	/// A click: the button's action, with the press and release sounds that every button plays.
	/// </summary>
	static void Tap (GameObject button) {
		// An eButton comes first, then an action wired in Scene. Both sounds play even when the
		// object is not a button.
		eButton eb = button.GetComponent<eButton>();
		if (eb) eb.Selected();
		else if (Scene.wired.ContainsKey(button)) Scene.wired[button]();
		else Console.WriteLine(button.name + " is not a button");
		Scene.menu.PlayButtonPress();
		Scene.menu.PlayButtonRelease();
	}

	/// <summary>
	/// Drags the inventory by dx over ten frames, then holds still a frame before letting go.
	/// </summary>
	static void Drag (float dx) {
		Inventory inventory = Scene.inventory;
		Engine.Post(() => inventory.OnBeginDrag(new PointerEventData()));
		// There are eleven frames, with one OnDrag posted and run in each. Steps 1 to 10 move
		// linearly to dx (dx 100 gives 50 at step 5), and step 11 repeats dx as the still frame.
		for (int step = 1; step <= 11; step++) {
			// Positions count from 0 on each drag and are not deltas.
			PointerEventData data = new PointerEventData { position = new Vector2(dx * Math.Min(step, 10) / 10, 0) };
			Engine.Post(() => inventory.OnDrag(data));
			Engine.Frame();
		}
		Engine.Post(() => inventory.OnEndDrag(new PointerEventData()));
		// The end of the drag is handled in the first of these frames.
		Run(0.5f);
	}

	static void Inspect (GameObject go) {
		Transform t = go.transform;
		string line = go.name + ": position " + t.position + " rotation " + t.eulerAngles + " scale " + t.localScale;
		if (go.GetComponent<Text>()) line += " colour " + go.GetComponent<Text>().color;
		if (go.GetComponent<Image>()) line += " colour " + go.GetComponent<Image>().color;
		if (go.GetComponent<ParticleSystem>()) line += " particle rate " + go.GetComponent<ParticleSystem>().emissionRate;
		Console.WriteLine(line);
	}
}

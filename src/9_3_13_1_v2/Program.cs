// The start: it does the Unity engine's part for this game. It builds the game's three levels from the real classes,
// runs their frames in real time, takes the player's keys from standard input and prints the screen.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public class Program {

	public static void BuildLevels() {
		Engine.levels["StartMenu"] = () => Menu("StartMenu", typeof(StartMenuGUI));
		Engine.levels["VisualSearch"] = () => {
			var game = new GameObject("VisualSearch");
			var machine = (StateMachine)game.AddComponent(typeof(StateMachine));
			machine.singleton = Walker("singleton");
			machine.conjunction = Walker("conjunction");
			machine.target = Walker("target");
			((mainHUD)game.AddComponent(typeof(mainHUD))).hudSkin = new GUISkin();
			return new GameObject[] { game };
		};
		Engine.levels["StartOver"] = () => Menu("StartOver", typeof(StartOverGUI));
	}

	// A menu level: one object with its GUI script, given a blank skin and backdrop.
	static GameObject[] Menu(string name, Type script) {
		var menu = new GameObject(name);
		// dynamic sets backdrop and gSkin by name at run time, so a script without them fails
		// here, not when compiled.
		dynamic gui = menu.AddComponent(script);
		gui.backdrop = new Texture2D();
		gui.gSkin = new GUISkin();
		return new GameObject[] { menu };
	}

	// A prefab: a walking figure, kept out of the level; only its copies walk.
	static GameObject Walker(string name) {
		var walker = new GameObject(name);
		walker.AddComponent(typeof(WalkAround));
		return walker;
	}

	public static void Main() {
		BuildLevels();
		Application.LoadLevel("StartMenu");
		var lines = new BlockingCollection<string>();
		var reader = new Thread(() => {
			string typed;
			while ((typed = Console.ReadLine()) != null)
				lines.Add(typed);
			lines.CompleteAdding();
		});
		reader.IsBackground = true;
		reader.Start();
		var clock = Stopwatch.StartNew();
		var shown = string.Empty;
		var figures = 0;
		var release = 0f;
		while (true) {
			// Game time catches up to the wall clock: 1.25 s elapsed with Time.time at 1.2 gives a
			// 0.05 s frame.
			Engine.Frame((float)clock.Elapsed.TotalSeconds - Time.time);
			var screen = string.Join(Environment.NewLine, GUI.drawn);
			if (screen != shown)
				Console.WriteLine((shown = screen) + Environment.NewLine);
			var npcs = GameObject.FindGameObjectsWithTag("Respawn");
			// The names are printed when figures appear after a frame with none.
			if (figures == 0 && npcs.Length > 0)
				Console.WriteLine("Figures: " + string.Join(", ", Array.ConvertAll(npcs, npc => npc.name)) + Environment.NewLine);
			figures = npcs.Length;
			string line;
			// Lines are taken 0.3 s apart and only once something is drawn; held keys are released
			// then, so each lasts 0.3 s.
			if (Time.time >= release && GUI.drawn.Count > 0) {
				Input.held.Clear();
				if (lines.IsCompleted)
					return;
				if (lines.TryTake(out line)) {
					release = Time.time + 0.3f;
					Take(line.Trim());
				}
			}
			Thread.Sleep(20);
		}
	}

	// Each line takes a while: Present (/), Absent (z) and Next (an empty line, the space bar) are held for it;
	// a caption clicks its button; any other line is typed into the first empty text field.
	static void Take(string line) {
		var button = line == "/" ? "Present" : line == "z" ? "Absent" : line == string.Empty ? "Next" : null;
		if (button != null)
			Input.held.Add(button);
		else if (GUI.drawn.Contains("Button: " + line))
			GUI.click = line;
		else {
			// Index among fields of the first empty one; with none it is -1 and no field takes the
			// text.
			GUI.focus = GUI.drawn.FindAll(d => d.StartsWith("Field: ")).IndexOf("Field: ");
			GUI.typed = line;
		}
	}
}

// The start: runs the game's frames from commands typed one a line and prints what the screen shows after each.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Reads one command per line, holds its keys for some frames of 1/60 second through Engine.Frame,
// then prints a text snapshot of the scene. A --seed argument fixes Unity's random state before
// the scenes start. Show finds all it prints by object name, and Engine.quit stops the loop even
// between frames.
int seed = Array.IndexOf(args, "--seed");
if (seed >= 0) {
	UnityEngine.Random.InitState(int.Parse(args[seed + 1]));
}
Scenes.Start();
Show();
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null) {
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	// An empty line gives a null first word, which falls to the help text.
	KeyCode[] keys = words.FirstOrDefault() switch {
		"left" => new[] { KeyCode.LeftArrow },
		"right" => new[] { KeyCode.RightArrow },
		"up" => new[] { KeyCode.UpArrow },
		"down" => new[] { KeyCode.DownArrow },
		"e" => new[] { KeyCode.E },
		"space" => new[] { KeyCode.Space },
		"esc" => new[] { KeyCode.Escape },
		"wait" => new KeyCode[0],
		_ => null
	};
	if (keys == null) {
		Console.WriteLine("commands: left, right, up, down [frames], e, space, esc, wait [frames]");
		continue;
	}
	// E, space and esc last one frame; the others take a count, default 10, so "left 30" holds
	// left for half a second.
	int frames = words[0] is "e" or "space" or "esc" ? 1 : words.Length > 1 ? int.Parse(words[1]) : 10;
	for (int i = 0; i < frames && !Engine.quit; i++) {
		Engine.Frame(1 / 60f, keys);
	}
	Show();
}

static void Show() {
	string scene = SceneManager.GetActiveScene().name;
	Console.WriteLine($"== {scene}");
	if (scene != "main") {
		Console.WriteLine(Shown("OverText"));
		return;
	}
	// Zero time since load means no frame has run in the new level, so nothing is read yet.
	if (Time.timeSinceLevelLoad == 0) {
		Console.WriteLine("(loading)");
		return;
	}
	Mover mover = GameObject.Find("player").GetComponent<Mover>();
	if (mover.gReady.enabled) {
		Console.WriteLine($"** {mover.gReady.text} **");
	}
	Console.WriteLine($"{Shown("LevelText")} | life {mover.lifebar.rectTransform.sizeDelta.x}/{mover.lifebarMax.rectTransform.sizeDelta.x} {Shown("HpText")}| atk {Shown("AttackText")} | def {Shown("DefenseText")} | regen {Shown("RegenText")} | ammo {Shown("AmmoText")}");
	Text loot = GameObject.Find("LootStats").GetComponent<Text>();
	if (loot.enabled) {
		Console.WriteLine($"loot: {Regex.Replace(loot.text, "<.*?>", "")} (E)");
	}
	Vector3 p = mover.transform.position;
	Console.WriteLine($"player {p}");
	// Objects are grouped by root, so a sprite child stands for its top object; the list keeps
	// roots within 4 units, nearest first.
	var near = UnityEngine.Object.FindObjectsOfType<Renderer>().Select(r => r.transform.root).Concat(UnityEngine.Object.FindObjectsOfType<Collider>().Select(c => c.transform.root))
		.Distinct().Where(t => t != mover.transform && Vector3.Distance(t.position, p) < 4).OrderBy(t => Vector3.Distance(t.position, p));
	foreach (Transform t in near) {
		Vector3 d = t.position - p;
		Text label = t.GetComponent<RPGstuff>()?.hpBar;
		Console.WriteLine($"  {t.gameObject.name} {System.Math.Round(d.x, 1):+0.0;-0.0;0.0} {System.Math.Round(d.z, 1):+0.0;-0.0;0.0}{(label ? $" [{label.text}, {t.GetComponent<RPGstuff>().status.text}]" : "")}");
	}
}

static string Shown(string name) {
	return Regex.Replace(GameObject.Find(name).GetComponent<Text>().text, "<.*?>", "").Replace("\n", " ");
}

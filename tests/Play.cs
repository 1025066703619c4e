using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game as a player would: keys held over frames of 1/60 s.
static class Play {
	public static void Title(int seed) {
		Random.InitState(seed);
		Scenes.Start();
	}

	public static void Frames(int n, params KeyCode[] keys) {
		for (int i = 0; i < n; i++) {
			// Each frame lasts 1/60 s with the keys held throughout, so Frames(60) is one second
			// at a time scale of 1.
			Engine.Frame(1 / 60f, keys);
		}
	}

	// The title's E, then the dungeon of the given level, past its 2 s of warm-up.
	public static GameObject Level(int seed, int level = 1) {
		Title(seed);
		Frames(1, KeyCode.E);
		Frames(2);
		if (level > 1) {
			// A saved level and a reload of main stand in for reaching that level.
			PlayerPrefs.SetInt("level", level);
			UnityEngine.SceneManagement.SceneManager.LoadScene("main");
			Frames(1);
		}
		Frames(120);
		return Player;
	}

	public static GameObject Player => GameObject.Find("player");
	public static RPGstuff Stats => Player.GetComponent<RPGstuff>();
	public static string Hud(string name) => GameObject.Find(name).GetComponent<Text>().text;
	public static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();

	// Puts the hero beside a thing on its given side, as a walk there would have.
	public static void Beside(Component thing, float dx, float dz) {
		Player.transform.position = new Vector3(thing.transform.position.x + dx, 0.4f, thing.transform.position.z + dz);
	}
}

// The game's scenes, built in code in the place of Unity's scene files; the art is blank placeholders.
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Registers the title, main and game-over scenes with the engine the first time the class is used;
/// each entry is a builder that makes that scene's objects.
/// </summary>
public static class Scenes {
	static Scenes() {
		Engine.AddScene("title", () => Screen("appuyez sur E pour jouer"));
		Engine.AddScene("main", MainScene);
		Engine.AddScene("gamover", () => Screen(""));
	}

	/// <summary>
	/// The call into Scenes runs the static constructor first, so the scenes exist before
	/// Engine.Start.
	/// </summary>
	public static void Start() {
		Engine.Start();
	}

	/// <summary>
	/// Objects every scene gets: a camera 8 units up, turned 90 degrees about x to look straight
	/// down onto the x-z plane, and the music object with two 120-second clips.
	/// </summary>
	static void Every() {
		GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.transform.position = new Vector3(0, 8, 0);
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		cam.AddComponent<Camera>();
		cam.AddComponent<EdgeDetection>().enabled = false;
		GameObject bgm = new GameObject("MainBGM");
		bgm.AddComponent<AudioSource>().volume = 0.4f;
		bgm.AddComponent<BGMScripted>().bgm = new[] { new AudioClip("bgm0", 120), new AudioClip("bgm1", 120) };
		bgm.AddComponent<MyUnitySingleton>();
	}

	/// <summary>
	/// The title and game-over screens share one layout; the text given becomes the OverText label
	/// that Program prints outside the main scene.
	/// </summary>
	static void Screen(string text) {
		Every();
		GameObject g = new GameObject("GameOver");
		g.AddComponent<AudioSource>().clip = new AudioClip("start", 1);
		g.AddComponent<GameOver>().overtext = Hud("OverText", text);
	}

	static void MainScene() {
		Every();
		new GameObject("WorldCanvas");
		// Layer numbers used here: 8 for the player, 9 for enemies and chests, 2 for loot and the
		// exit trigger.
		GameObject player = new GameObject("player") { tag = "Player", layer = 8 };
		player.transform.position = new Vector3(0, 0.4f, 0);
		player.AddComponent<Rigidbody>();
		player.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.6f, 0.8f);
		RPGstuff stats = player.AddComponent<RPGstuff>();
		stats.MaxHP = 30;
		stats.attack = 3;
		stats.defense = 1;
		stats.regenHP = 1;
		stats.muni = 5;
		// The sprite sits at player/body/sprite; the impact trigger of its Animator sends
		// PlaySound to that sprite object, where SoundScript lives.
		GameObject look = Child(Child(player, "body"), "sprite");
		look.AddComponent<Animator>().BindEvent("impact", "PlaySound");
		look.AddComponent<SpriteRenderer>();
		look.AddComponent<FixedSprite>();
		look.AddComponent<AudioSource>().clip = new AudioClip("hit", 0.3f);
		look.AddComponent<SoundScript>();
		Mover mover = player.AddComponent<Mover>();
		mover.speed = 3;
		// Each HUD label is a separate object whose name Program looks up.
		mover.levelText = Hud("LevelText", "");
		mover.gReady = Hud("Ready", "");
		mover.hpText = Hud("HpText", "");
		mover.atkText = Hud("AttackText", "");
		mover.defText = Hud("DefenseText", "");
		mover.regenText = Hud("RegenText", "");
		mover.ammoText = Hud("AmmoText", "");
		// Adding an Image gives each bar a RectTransform, whose width Program reads as current and
		// full life.
		mover.lifebar = new GameObject("LifeBar").AddComponent<Image>();
		mover.lifebarMax = new GameObject("LifeBarMax").AddComponent<Image>();
		mover.miniMap = Child(player, "MiniMap");
		Hud("LootStats", "").enabled = false;
		Hud("Instructions", "E").enabled = false;
		new GameObject("StatsCard").AddComponent<Image>().enabled = false;

		// Templates below go through Engine.Prefab and are stored on the components that use them.
		GameObject shot = Prefab("projo", "Projo");
		shot.AddComponent<Rigidbody>();
		Box(shot, new Vector3(0.3f, 0.1f, 0.3f), false);
		shot.AddComponent<RPGstuff>().MaxHP = 1;
		shot.AddComponent<Projo>();
		mover.projo = shot;

		GameObject background = new GameObject("Background");
		background.transform.position = new Vector3(0, -10, 0);
		background.AddComponent<MeshRenderer>().material = new Material("background");
		background.AddComponent<Parallax>();

		// The same four loot templates are given to the enemy and to the chest.
		GameObject[] loots = { Loot("epee"), Loot("armure"), Loot("munitions"), Loot("potion") };
		loots[0].AddComponent<Equip>().type = Equip.e_type.SWORD;
		loots[1].AddComponent<Equip>().type = Equip.e_type.DEF;
		loots[2].AddComponent<Munitions>();
		loots[3].AddComponent<Potions>();

		GameObject dungeon = new GameObject("Dungeon");
		dungeon.AddComponent<MeshRenderer>();
		DungeonCreator creator = dungeon.AddComponent<DungeonCreator>();
		creator.heros = player;
		creator.carreaux = new[] { new Material("dalles"), new Material("pierres") };

		GameObject enemy = Prefab("ennemy", "ennemy");
		enemy.layer = 9;
		enemy.AddComponent<Rigidbody>();
		// Box centre 0.3 up with height 0.5 spans y 0.05 to 0.55 above the enemy's position.
		Box(enemy, new Vector3(1, 0.5f, 1), false).center = new Vector3(0, 0.3f, 0);
		enemy.AddComponent<RPGstuff>();
		Ennemy ennemy = enemy.AddComponent<Ennemy>();
		ennemy.bar = Prefab("label", "Untagged");
		ennemy.bar.AddComponent<Text>();
		ennemy.Loots = loots;
		look = Child(Child(enemy, "body"), "sprite");
		look.AddComponent<Animator>();
		look.AddComponent<SpriteRenderer>();
		look.AddComponent<FixedSprite>();
		creator.badies = new[] { enemy };

		creator.chest = Prefab("chest", "Untagged");
		creator.chest.layer = 9;
		Box(creator.chest, new Vector3(0.8f, 0.5f, 0.8f), false).center = new Vector3(0, 0.3f, 0);
		// Setting the chest's open trigger sends Loot to the chest's scripts.
		creator.chest.AddComponent<Animator>().BindEvent("open", "Loot");
		creator.chest.AddComponent<Chest>().Loots = loots;

		creator.fin = Prefab("fin", "Untagged");
		creator.fin.layer = 2;
		Box(creator.fin, Vector3.one, true);
		creator.fin.AddComponent<NextLevel>();

		creator.torch = Prefab("torch", "Untagged");
		creator.torch.AddComponent<SpriteRenderer>();
		creator.torch.AddComponent<FixedSprite>();

		GameObject evil = Prefab("evilprojo", "Untagged");
		evil.AddComponent<Rigidbody>();
		Box(evil, new Vector3(0.3f, 0.1f, 0.3f), false);
		evil.AddComponent<EvilProjo>();
		creator.trap = Prefab("trap", "Untagged");
		creator.trap.AddComponent<SpriteRenderer>();
		creator.trap.AddComponent<Trap>().projo = evil;
	}

	static Text Hud(string name, string text) {
		Text t = new GameObject(name).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static GameObject Child(GameObject parent, string name) {
		GameObject g = new GameObject(name);
		// Keeping local position zero puts the child exactly on its parent.
		g.transform.SetParent(parent.transform, false);
		return g;
	}

	static GameObject Prefab(string name, string tag) {
		return Engine.Prefab(new GameObject(name) { tag = tag });
	}

	static BoxCollider Box(GameObject g, Vector3 size, bool trigger) {
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// Each loot item is a one-unit trigger on layer 2 with a sprite and a half-second sound named
	/// after it.
	/// </summary>
	static GameObject Loot(string name) {
		GameObject g = Prefab(name, "Untagged");
		g.layer = 2;
		Box(g, Vector3.one, true);
		g.AddComponent<SpriteRenderer>();
		g.AddComponent<AudioSource>().clip = new AudioClip(name, 0.5f);
		return g;
	}
}

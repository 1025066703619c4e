/*
 * Each case seeds the random generator, reaches the title or a dungeon level through the Play
 * helpers, then holds keys over a set number of 1/60 s frames. It then asserts what the game left
 * behind: HUD texts, the hero's RPGstuff stats, objects found by type and the active scene. All of
 * this sits in static engine, input and PlayerPrefs state, so the cases run one after another, as
 * Play sets for the assembly, and each begins again with Title.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static Play;

// One test a job of the game, driven through the scenes and the frame loop as a player would.
public class Jobs {
	[Fact]
	public void TitleStartsLevel1OnE() {
		// The loading text shows after the frame with E, but main is active only after one more
		// frame, with level 1 saved.
		Title(1);
		Frames(1, KeyCode.E);
		Assert.Equal("chargement...", Hud("OverText"));
		Frames(1);
		Assert.Equal("main", SceneManager.GetActiveScene().name);
		Assert.Equal(1, PlayerPrefs.GetInt("level"));
	}

	[Fact]
	public void DungeonIsGeneratedWithEverythingInIt() {
		Level(5);
		GameObject dungeon = GameObject.Find("Dungeon");
		Assert.True(dungeon.GetComponent<MeshFilter>().mesh.triangles.Length > 1000);
		Assert.NotNull(dungeon.GetComponent<MeshCollider>());
		Assert.Equal("dalles", dungeon.GetComponent<Renderer>().material.name);
		Assert.Equal(3, All<Ennemy>().Length);
		Assert.Equal(2, All<Chest>().Length);
		Assert.Single(All<NextLevel>());
		// The box is 0.4 below the hero's centre and 0.01 deep on layer mask 1, so it meets the
		// dungeon collider only if the hero starts on the generated floor.
		Assert.Contains(dungeon.GetComponent<MeshCollider>(), Physics.OverlapBox(Player.transform.position - new Vector3(0, 0.4f, 0), new Vector3(0.1f, 0.01f, 0.1f), Quaternion.identity, 1));
		Assert.Empty(All<Trap>());
		Assert.True(All<SpriteRenderer>().Count(s => s.gameObject.name == "torch(Clone)") > 0);
		// Traps are checked absent at level 1 for seed 5 and present at level 4 for seed 1.
		Level(1, 4);
		Assert.NotEmpty(All<Trap>());
		Title(5);
		Frames(1, KeyCode.E);
		Frames(1);
		DungeonCreator creator = GameObject.Find("Dungeon").GetComponent<DungeonCreator>();
		// The copy is marked a prefab so it stays out of play, and its name is already
		// ennemy(Clone), so an enemy spawned from it is named ennemy(Clone)(Clone), showing that
		// spawning reads badies after this frame.
		creator.badies = new[] { creator.badies[0], Engine.Prefab(Object.Instantiate(creator.badies[0])) };
		Frames(1);
		Assert.Contains(All<Ennemy>(), e => e.gameObject.name == "ennemy(Clone)(Clone)");
	}

	[Fact]
	public void ArrowsMoveTheHeroUntilAWallAndTheCameraFollows() {
		Level(1);
		Vector3 start = Player.transform.position;
		// 30 frames are half a second and the hero gains 1.5 along z, compared to one decimal:
		// about 3 units a second.
		Frames(30, KeyCode.UpArrow);
		Assert.Equal(start.z + 1.5f, Player.transform.position.z, 1);
		Frames(400, KeyCode.LeftArrow);
		float x = Player.transform.position.x;
		// After 400 frames left the hero is against the wall, so 60 more leave x unchanged; for
		// seed 1 the wall lies between 8.4 and 8.65.
		Frames(60, KeyCode.LeftArrow);
		Assert.Equal(x, Player.transform.position.x);
		Assert.InRange(x, 8.4f, 8.65f);
		Frames(120);
		Transform cam = Camera.main.transform;
		Assert.Equal(8, cam.position.y);
		Assert.InRange(cam.position.x, x - 0.5f, x + 0.5f);
	}

	[Fact]
	public void HudShowsStatsHidesReadyAndRegeneratesByStep() {
		Title(1);
		Frames(1, KeyCode.E);
		Frames(2);
		// Ready shows two frames after E and is hidden 90 frames (1.5 s) later; the level-1 HUD
		// reads attack 3, defense 1, regen 1 and 5 shots.
		Assert.True(GameObject.Find("Ready").GetComponent<Text>().enabled);
		Frames(90);
		Assert.False(GameObject.Find("Ready").GetComponent<Text>().enabled);
		Assert.Equal(new[] { "level 1", "3", "1", "1", "5" }, new[] { "LevelText", "AttackText", "DefenseText", "RegenText", "AmmoText" }.Select(Hud));
		Stats.HP = 20;
		// 70 frames of walking take HP from 20 to exactly 21, one regen of 1, and the life bar is
		// one unit wide per HP.
		Frames(70, KeyCode.UpArrow);
		Assert.Equal(21, Stats.HP);
		Assert.Equal(21, GameObject.Find("LifeBar").GetComponent<Image>().rectTransform.sizeDelta.x);
	}

	[Fact]
	public void SpaceShootsWhileAmmoLastsAndWallsStopTheShot() {
		Level(1);
		Frames(5, KeyCode.LeftArrow);
		// Five frames of LeftArrow turn the hero left first, so the single shot flies toward
		// negative x and ammo drops from 5 to 4.
		Frames(1, KeyCode.Space);
		Projo shot = All<Projo>().Single();
		Assert.Equal(4, Stats.muni);
		Frames(5);
		Assert.True(shot.transform.position.x < Player.transform.position.x - 1.5f);
		Frames(20);
		Assert.Empty(All<Projo>());
		Stats.muni = 0;
		Frames(1, KeyCode.Space);
		Assert.Empty(All<Projo>());
	}

	[Fact]
	public void EnemiesWanderThenChaseWithALabel() {
		Level(6);
		Ennemy[] enemies = All<Ennemy>();
		Vector3[] before = enemies.Select(e => e.transform.position).ToArray();
		// In two seconds at least one enemy has left its start.
		Frames(120);
		Assert.Contains(enemies, e => e.transform.position != before[System.Array.IndexOf(enemies, e)]);
		Ennemy enemy = enemies[0];
		// From 1.8 to its right the enemy closes within 1.5 in 40 frames; its labels show the HP
		// cut to an int and the attack.
		Beside(enemy, 1.8f, 0);
		Frames(40);
		Assert.True(Vector3.Distance(enemy.transform.position, Player.transform.position) < 1.5f);
		RPGstuff stuff = enemy.GetComponent<RPGstuff>();
		Assert.Equal("hp: " + (int)stuff.HP, stuff.hpBar.text);
		Assert.Equal("a: " + stuff.attack, stuff.status.text);
	}

	[Fact]
	public void TouchingAnEnemyTradesBlowsUntilItDiesAndIsRemoved() {
		Level(1, 2);
		Ennemy enemy = All<Ennemy>()[0];
		RPGstuff foe = enemy.GetComponent<RPGstuff>();
		Text label = foe.hpBar;
		float hp = Stats.HP, foeHp = foe.HP;
		// One exchange takes 3 from the foe and the foe's attack less a defense of 1 from the
		// hero, e.g. 2 for an attack of 3, and pushes the hero toward positive x.
		Beside(enemy, 1.2f, 0);
		Frames(10, KeyCode.LeftArrow);
		Assert.Equal(foeHp - 3, foe.HP);
		Assert.Equal(hp - (foe.attack - 1), Stats.HP);
		Assert.True(Player.GetComponent<Rigidbody>().velocity.x > 0);
		// Unity's == null is true for destroyed objects, so after five seconds both the enemy and
		// its label are gone.
		Frames(300);
		Assert.True(enemy == null);
		Assert.True(label == null);
	}

	[Fact]
	public void StandingOnASwordComparesAndESwapsIt() {
		Level(1);
		Equip sword = Drop<Equip>(0);
		sword.attack = 5;
		sword.regenHP = 0.5f;
		Frames(2);
		// Over an empty slot the sword reads +5 attack and +0.5 regen in cyan, and AttackText
		// shows the base 3 then the bonus.
		Assert.Equal("epee<color=cyan> atq +5</color><color=cyan> regen+0.5</color>", Hud("LootStats"));
		Assert.Equal("3\n<color=cyan>+5</color>", Hud("AttackText"));
		Color colour = sword.GetComponent<SpriteRenderer>().color;
		// E swaps: attack 3+5=8, regen 1+0.5=1.5, the sword's colour goes to armC[0], and the
		// dropped sword takes the empty slot's 0, 0 and white.
		Frames(1, KeyCode.E);
		Assert.Equal(8, Stats.attack);
		Assert.Equal(1.5f, Stats.regenHP);
		Assert.Equal(colour, Stats.armC[0]);
		Assert.Equal((0, 0f), (sword.attack, sword.regenHP));
		Assert.Equal(new Color(1, 1, 1), sword.GetComponent<SpriteRenderer>().color);
		sword.attack = 2;
		// Against the worn 5 and 0.5, a sword of 2 and 0 reads -3 and -0.5 in red.
		Frames(1);
		Assert.Equal("epee<color=red> atq -3</color><color=red> regen-0.5</color>", Hud("LootStats"));
	}

	[Fact]
	public void EAddsTheAmmoStoodOn() {
		Level(1);
		Munitions ammo = Drop<Munitions>(2);
		Frames(2);
		Assert.Equal("munitions +" + ammo.muni, Hud("LootStats"));
		Frames(1, KeyCode.E);
		Assert.Equal(5 + ammo.muni, Stats.muni);
		Assert.False(GameObject.Find("LootStats").GetComponent<Text>().enabled);
	}

	[Fact]
	public void PotionHealsButNeverPastMaxHp() {
		Level(1);
		Stats.HP = 10;
		Potions potion = Drop<Potions>(3);
		Frames(1);
		// hp is set only after a frame, once the potion's Start has run.
		potion.hp = 5;
		Frames(1);
		Frames(1, KeyCode.E);
		// 10+5 gives 15; a potion of 30 then stops at the maximum of 30.
		Assert.Equal(15, Stats.HP);
		potion = Drop<Potions>(3);
		Frames(1);
		potion.hp = 30;
		Frames(1);
		Frames(1, KeyCode.E);
		Assert.Equal(30, Stats.HP);
	}

	[Fact]
	public void WalkingIntoAChestOpensItAndDropsLevelScaledLoot() {
		Level(1, 2);
		Chest chest = All<Chest>()[0];
		Vector3 at = chest.transform.position;
		// Walking right from one unit left opens the chest within 10 frames; a frame later one
		// Equip lies where it stood, with attack 2 to 4 at level 2.
		Beside(chest, -1, 0);
		Frames(10, KeyCode.RightArrow);
		Assert.True(chest == null);
		Frames(1);
		Equip loot = All<Equip>().Single();
		Assert.Equal(at, loot.transform.position);
		Assert.InRange(loot.attack, 2, 4);
	}

	[Fact]
	public void TrapShotsTakeATwentiethOfMaxHp() {
		Level(1, 4);
		Trap trap = All<Trap>()[0];
		Player.transform.position = trap.transform.position + trap.transform.forward * 3 + new Vector3(0, -0.2f, 0);
		float hp = Stats.HP;
		// Three units before the trap the hero takes one shot in 70 frames, e.g. 1.5 of a MaxHP of
		// 30.
		Frames(70);
		Assert.Equal(hp - Stats.MaxHP / 20, Stats.HP);
	}

	[Fact]
	public void EOnTheExitGoesToTheNextLevelKeepingStats() {
		Level(1);
		Stats.attack = 7;
		Stats.arm[0] = new Vector4(4, 0, 0, 0);
		Beside(All<NextLevel>()[0], 0, 0);
		// Offsets of 0 put the hero on the exit; E loads level 2 with attack and the first armour
		// slot kept.
		Frames(2);
		Assert.Equal("niveau suivant", Hud("LootStats"));
		Frames(1, KeyCode.E);
		Frames(2);
		Assert.Equal("level 2", Hud("LevelText"));
		Assert.Equal(7, Stats.attack);
		Assert.Equal(4, Stats.arm[0].x);
	}

	[Fact]
	public void DeathFadesToTheGameOverScreenAndERestarts() {
		Level(1);
		Stats.HP = 0;
		// Ten frames after HP hits 0 the music is below 0.4, time runs at half speed and edge
		// detection is on; 140 more reach gamover.
		Frames(10);
		AudioSource music = GameObject.Find("MainBGM").GetComponent<AudioSource>();
		Assert.True(music.volume < 0.4f);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.True(Camera.main.GetComponent<EdgeDetection>().enabled);
		Frames(140);
		Assert.Equal("gamover", SceneManager.GetActiveScene().name);
		Frames(1);
		Assert.Equal("le niveau 1 a eu raison de vous \nappuyez sur E pour recommencer", Hud("OverText"));
		Assert.Equal(1, Camera.main.projectionMatrix[0, 0], 3);
		Frames(1, KeyCode.E);
		Frames(1);
		Assert.Equal("main", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void OneMusicPlaysTheLevelsTrackInTheMainSceneOnly() {
		Title(1);
		AudioSource music = GameObject.Find("MainBGM").GetComponent<AudioSource>();
		Frames(1);
		Assert.False(music.isPlaying);
		Frames(1, KeyCode.E);
		Frames(2);
		// The music object from the title survives the load as the only BGMScripted and plays the
		// first track.
		Assert.Same(music, GameObject.Find("MainBGM").GetComponent<AudioSource>());
		Assert.Single(All<BGMScripted>());
		Assert.True(music.isPlaying);
		Assert.Equal("bgm0", music.clip.name);
	}

	[Fact]
	public void ASoundPlaysAnotherClipThenGoesBackToItsOwn() {
		Level(1);
		SoundScript sound = Player.GetComponentInChildren<SoundScript>();
		AudioSource source = sound.GetComponent<AudioSource>();
		sound.PlayOtherSound(new AudioClip("other", 0.1f));
		// A 0.1 s clip plays at once; 10 frames (about 0.17 s) later the source is back on hit.
		Frames(1);
		Assert.Equal("other", source.clip.name);
		Assert.True(source.isPlaying);
		Frames(10);
		Assert.Equal("hit", source.clip.name);
	}

	[Fact]
	public void BackgroundScrollsWithTheHeroAndSpritesFaceTheCamera() {
		Level(1);
		Material background = GameObject.Find("Background").GetComponent<Renderer>().material;
		Frames(30, KeyCode.UpArrow);
		// Half a second up moves the background texture along y only; every FixedSprite faces
		// straight down.
		Assert.True(background.mainTextureOffset.y > 0.01f);
		Assert.Equal(0, background.mainTextureOffset.x);
		Assert.All(All<FixedSprite>(), s => Assert.True(s.transform.forward == Vector3.down));
	}

	[Fact]
	public void EscapeGoesBackToTheTitleThenQuits() {
		Level(1);
		Frames(1, KeyCode.Escape);
		Assert.Equal("title", SceneManager.GetActiveScene().name);
		// The empty frame releases Escape, so the next Escape is a new press, this time on the
		// title, and quits.
		Frames(1);
		Assert.False(Engine.quit);
		Frames(1, KeyCode.Escape);
		Assert.True(Engine.quit);
	}

	/// <summary>
	/// Copies the first enemy's loot prefab at the given index to the hero's position, so a level
	/// needs an enemy; 0 is an Equip, 2 Munitions, 3 Potions.
	/// </summary>
	static T Drop<T>(int loot) where T : Component {
		return Object.Instantiate(All<Ennemy>()[0].Loots[loot], Player.transform.position, Quaternion.identity).GetComponent<T>();
	}
}

/*
 * Checks finer rules with the Play helpers: combat sums, music and floor chosen by level, falling
 * out of the dungeon, and stats a new game resets.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

// The rules that the jobs rest on.
public class Rules {
	[Fact]
	public void BlowsNeverHealAndABackstabTakesNothingAndDealsDouble() {
		Level(1, 2);
		Ennemy enemy = All<Ennemy>()[0];
		RPGstuff foe = enemy.GetComponent<RPGstuff>();
		// Defense equal to the foe's attack leaves HP at 30: a blow never heals.
		Stats.defense = foe.attack;
		Beside(enemy, 1.2f, 0);
		Frames(10, KeyCode.LeftArrow);
		Assert.Equal(30, Stats.HP);
		Assert.Equal(foe.MaxHP - 3, foe.HP);

		Level(3, 2);
		enemy = All<Ennemy>()[0];
		foe = enemy.GetComponent<RPGstuff>();
		Rigidbody body = enemy.GetComponent<Rigidbody>();
		// Waits until times changes to a value other than 1 and the enemy moves at 1 or more along
		// x.
		for (int times = enemy.times; enemy.times == times || enemy.times == 1 || Mathf.Abs(body.velocity.x) < 1; ) {
			times = enemy.times;
			Frames(1);
		}
		bool right = body.velocity.x > 0;
		// Walking into its back, the hero takes nothing and the foe loses 6, twice the usual 3.
		Beside(enemy, right ? -0.95f : 0.95f, 0);
		Frames(10, right ? KeyCode.RightArrow : KeyCode.LeftArrow);
		Assert.Equal(30, Stats.HP);
		Assert.Equal(foe.MaxHP - 6, foe.HP);
	}

	[Fact]
	public void MusicAndFloorFollowLevelOverFiveAndWrap() {
		Level(1, 5);
		Assert.Equal("bgm1", GameObject.Find("MainBGM").GetComponent<AudioSource>().clip.name);
		Assert.Equal("pierres", GameObject.Find("Dungeon").GetComponent<Renderer>().material.name);
		// Level 5 gives bgm1 and pierres; level 10 is back to bgm0 and dalles.
		Level(1, 10);
		Assert.Equal("bgm0", GameObject.Find("MainBGM").GetComponent<AudioSource>().clip.name);
		Assert.Equal("dalles", GameObject.Find("Dungeon").GetComponent<Renderer>().material.name);
	}

	[Fact]
	public void FallingBelowTheFloorReloadsTheLevel() {
		GameObject hero = Level(1);
		hero.transform.position = new Vector3(11, -3, 7);
		Frames(1);
		Assert.True(hero == null);
		Assert.Equal("main", SceneManager.GetActiveScene().name);
		Assert.Equal(1, PlayerPrefs.GetInt("level"));
	}

	[Fact]
	public void SavedStatsComeBackPastLevel1Only() {
		Level(1);
		Stats.attack = 9;
		Frames(1, KeyCode.Escape);
		Frames(1);
		// A new game from the title puts the attack of 9 back to 3.
		Frames(1, KeyCode.E);
		Frames(2);
		Assert.Equal(3, Stats.attack);
	}
}

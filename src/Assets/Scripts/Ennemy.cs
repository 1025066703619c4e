/*
 * Drives one enemy: a coroutine picks its heading every half second, Update turns that heading
 * into horizontal velocity, and collisions start knockback and a repeating exchange of damage.
 * ChangeDir either chases the player while it stays close or wanders by turning at right angles,
 * and stun pauses that movement. When HP drops to zero, Loot runs once: it freezes the body, may
 * spawn a sword or armour whose stats scale with the stored "level", and schedules Die. Die
 * removes the two text labels created in Start, then the enemy itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ennemy : MonoBehaviour {
    public float speed = 2.5f;
    public GameObject bar;
    public GameObject status;
    /// <summary>
    /// Wanted velocity, already scaled by speed; only x and z are used, so gravity keeps control of
    /// y.
    /// </summary>
    Vector3 dir;
    /// <summary>
    /// Handle of the running battle coroutine, kept so that leaving contact or a destroyed "Projo"
    /// can stop it.
    /// </summary>
    Coroutine cbt;
    Rigidbody rigidbody;
	/// <summary>
	/// Seconds of stun left; while above zero, Update stops steering and counts it down.
	/// </summary>
	public float stun;
    public GameObject[] Loots;
    bool inBattle;
    bool hasLooted;
    /// <summary>
    /// Wander tick counter; at 3 the heading turns and the count restarts.
    /// </summary>
    public int times;
    /// <summary>
    /// Set once the player comes within 2 units and kept until they are more than 4 units away.
    /// </summary>
    bool seeking;
	// Use this for initialization
	void Start () {
        // Replaces the prefab references with live copies under "WorldCanvas", then hands their
        // Text components to RPGstuff so it can write HP and status.
        bar = Instantiate(bar);
        bar.transform.SetParent(GameObject.Find("WorldCanvas").transform, false);
        bar.GetComponent<RectTransform>().localRotation = Quaternion.identity;
        status = Instantiate(bar);
        status.transform.SetParent(GameObject.Find("WorldCanvas").transform, false);
        status.GetComponent<RectTransform>().localRotation = Quaternion.identity;
        gameObject.GetComponent<RPGstuff>().hpBar = bar.GetComponent<Text>();
        gameObject.GetComponent<RPGstuff>().status = status.GetComponent<Text>();
        StartCoroutine(ChangeDir());
        rigidbody = GetComponent<Rigidbody>();
        // Speed grows with the saved level: level 10 gives 2 + 0.05 × 10 = 2.5.
        speed = 2 + 0.05f * PlayerPrefs.GetInt("level");
	}
    IEnumerator ChangeDir()
    {
        // Runs for the enemy's whole life, one decision every 0.5 s.
        while (true)
        {
            Debug.Log(Mathf.Abs(Vector3.Distance(GameObject.Find("player").transform.position, transform.position)));
            // The chase keeps going between 2 and 4 units. Past 4 it ends, but the heading is
            // still aimed at the player for that tick.
            if (seeking || Mathf.Abs(Vector3.Distance(GameObject.Find("player").transform.position, transform.position)) < 2)
            {
                seeking = true;
                if (Mathf.Abs(Vector3.Distance(GameObject.Find("player").transform.position, transform.position)) > 4)
                {
                    seeking = false;
                }
                dir = (GameObject.Find("player").transform.position - transform.position).normalized * speed;
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                // Starting from 0, the first turn comes on the fourth tick. After that, times is
                // reset to 0 and raised to 1, so turns come every third tick (1.5 s).
                if (times == 3)
                {
                    // A zero dir normalizes to zero, so the first turn always picks forward or
                    // back. Later turns go at right angles to the current axis.
                    if (dir.normalized == Vector3.forward || dir.normalized == Vector3.back)
                    {
                        dir = Random.Range(0, 2) == 1 ? Vector3.left : Vector3.right;
                    }
                    else
                    {
                        dir = Random.Range(0, 2) == 1 ? Vector3.forward : Vector3.back;
                    }
                    dir *= speed;
                    times = 0;
                }
                times++;
                yield return new WaitForSeconds(0.5f);
            }
        }
    }
    /// <summary>
    /// Aims straight at the player and switches the coroutine into chase mode. It is called when
    /// stun ends and after every battle round.
    /// </summary>
    void SeekPlayer()
    {
        dir = (GameObject.Find("player").transform.position - transform.position).normalized * speed;
        seeking = true;
    }
    
    // Update is called once per frame
    void Update () 
    {
        // Holds every enemy still for the first 1.5 s of the level.
        if (Time.timeSinceLevelLoad < 1.5f)
        {
            return;
        }
		// Loot disables the collider, so a dead enemy is no longer steered.
		if (GetComponent<BoxCollider> ().enabled && stun <= 0) 
		{
			rigidbody.velocity = new Vector3(dir.x, rigidbody.velocity.y, dir.z);
		}
        GetComponentInChildren<Animator>().SetFloat("velocityX", rigidbody.velocity.x);
        GetComponentInChildren<Animator>().SetFloat("velocityY", rigidbody.velocity.z);
        // Flips the sprite horizontally so it faces the direction of travel.
        if (dir.x > 0)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
		if (stun > 0) 
        {
            stun -= Time.deltaTime;
            if (stun <= 0)
            {
                SeekPlayer();
            }
		}
	}
    /// <summary>
    /// One combat round per delay seconds against the collider it touched, until OnCollisionExit or
    /// a destroyed "Projo" stops it.
    /// </summary>
    IEnumerator battle(float delay, Collision col)
    {
        while (true)
        {
            if (GetComponent<RPGstuff>().HP > 0 && col.collider != null)
            {
                bool backstab = false;
                // It is a backstab when the other body is more than 0.8 units behind the enemy
                // along its heading. The enemy then deals nothing and takes double damage.
                if (dir.x > 0 && col.transform.position.x < transform.position.x - 0.8f ||
                    dir.x < 0 && col.transform.position.x > transform.position.x + 0.8f ||
                    dir.z > 0 && col.transform.position.z < transform.position.z - 0.8f ||
                    dir.z < 0 && col.transform.position.z > transform.position.z + 0.8f)
                {
                    backstab = true;
                    transform.GetChild(0).GetChild(0).GetComponentInChildren<Animator>().SetTrigger("backstab");
                }
                // Damage is attack minus the target's defense, floored at 0. With attack 5 and
                // defense 3, the target loses 2, and the impact animation plays only for a
                // "Player".
                int degats = backstab ? 0 : (GetComponent<RPGstuff>().attack - col.gameObject.GetComponent<RPGstuff>().defense);
                if (degats <= 0)
                {
                    degats = 0;
                }
                else if (col.gameObject.tag == "Player")
                {
                    col.transform.GetChild(0).GetChild(0).GetComponent<Animator>().SetTrigger("impact");
                }
                if (!backstab)
                {
                    transform.GetChild(0).GetChild(0).GetComponent<Animator>().SetTrigger("slash");
                }
                col.gameObject.GetComponent<RPGstuff>().HP -= degats;
                // The enemy always takes the other body's full attack, whatever its own defense.
                GetComponent<RPGstuff>().HP -= col.gameObject.GetComponent<RPGstuff>().attack * (backstab ? 2 : 1);
                dir = (col.transform.position - transform.position).normalized * speed;
                if (col.gameObject.tag == "Projo" && col.gameObject.GetComponent<RPGstuff>().HP <= 0)
                {
                    Destroy(col.gameObject);
                    inBattle = false;
                    if (cbt != null)
                    {
                        StopCoroutine(cbt);
                    }
                }
            }
            // Checked on every round, so the enemy can die in the same round it trades hits;
            // hasLooted keeps Loot from running twice.
            if (GetComponent<RPGstuff>().HP <= 0)
            {
                Loot();
            }
            SeekPlayer();
            yield return new WaitForSeconds(delay);
        }
    }
    void Loot()
    {
        // Battle rounds keep calling Loot after death, so this guard makes the drop and death
        // sequence happen only once.
        if (hasLooted)
        {
            return;
        }
        hasLooted = true;
        rigidbody.velocity = Vector3.zero;
        rigidbody.isKinematic = true;
        GetComponent<BoxCollider>().enabled = false;
        // Three extra outcomes mean no drop. With two loot prefabs, r runs from 0 to 4 and only 0
        // and 1 spawn an item.
        int r = Random.Range(0, Loots.Length + 3);
        if (r < Loots.Length)
        {
            GameObject g = Instantiate(Loots[r], transform.position, Quaternion.identity);
            if (g.GetComponent<Equip>() != null && g.GetComponent<Equip>().type == Equip.e_type.SWORD)
            {
                // Base sword attack is 2 to 4 times ((level + 2) / 2)^1.5, using integer division.
                // At level 4 that is 3^1.5 ≈ 5.2, which gives 10 to 20.
                g.GetComponent<Equip>().attack = (int)(Random.Range(2, 5) * Mathf.Pow((PlayerPrefs.GetInt("level") + 2) / 2, 1.5f));
                if (Random.Range(0, 5) == 0)
                {
                    g.GetComponent<Equip>().regenHP = Random.Range(10 + PlayerPrefs.GetInt("level"), 15 + PlayerPrefs.GetInt("level")) / 100f;
                }
                if (Random.Range(0, 6) < 3)
                {
                    g.GetComponent<Equip>().defense = -Random.Range(0, PlayerPrefs.GetInt("level") / 4);
                }

                // A 1-in-300 roll overwrites the sword's stats with the fixed values below.
                if (Random.Range(0, 300) == 1)
                {
                    g.GetComponent<Equip>().attack = 666;
                    g.GetComponent<Equip>().regenHP = 6.66f;
                }
            }
            else if (g.GetComponent<Equip>() != null)
            {
                if (Random.Range(0, 6) == 1)
                {
                    g.GetComponent<Equip>().defense = GetComponent<RPGstuff>().attack + Random.Range(1, 5) * PlayerPrefs.GetInt("level");
                }
                else
                {
                    g.GetComponent<Equip>().defense = (int)(Random.Range(1, 3) * Mathf.Pow((PlayerPrefs.GetInt("level") + 2) / 2, 1.5f));
                }
                if (Random.Range(0, 6) == 1)
                {
                    // A 1-in-6 roll sets maxHP to half the enemy's MaxHP minus the player's MaxHP.
                    // If that is not positive, it falls back to 42.
                    g.GetComponent<Equip>().maxHP = GetComponent<RPGstuff>().MaxHP / 2 - GameObject.Find("player").GetComponent<RPGstuff>().MaxHP > 0 ? GetComponent<RPGstuff>().MaxHP / 2 - GameObject.Find("player").GetComponent<RPGstuff>().MaxHP : 42;
                }
                else
                {
                    g.GetComponent<Equip>().maxHP = Random.Range(4 * PlayerPrefs.GetInt("level"), 7 * PlayerPrefs.GetInt("level"));
                }
                // A further 1-in-30 roll adds a large bonus scaled by level on top of either maxHP
                // value.
                if (Random.Range(0, 30) == 0)
                {
                    g.GetComponent<Equip>().maxHP += Random.Range(30 * PlayerPrefs.GetInt("level"), 50 * PlayerPrefs.GetInt("level"));
                }
            }
        }
        Time.timeScale = 0.0f;
        GetComponent<BoxCollider>().enabled = false;
        GetComponentInChildren<Animator>().SetTrigger("die");
        // Die waits 1 s before removing the labels and the enemy, leaving time for the "die"
        // animation.
        StartCoroutine(Die(1.0f));
    }
    void OnCollisionExit(Collision col)
    {
        // Only leaving contact with the player ends the fight; other bodies do not stop it here.
        if (col.gameObject.tag == "Player" && inBattle)
        {
            inBattle = false;
            StopCoroutine(cbt);
        }
    }
    void OnCollisionStay(Collision col)
    {
        // Contacts are ignored for the first 2 s of the level.
        if (Time.timeSinceLevelLoad < 2)
        {
            return;
        }
        if (col.gameObject.tag == "Player" || col.gameObject.tag == "Projo")
        {
            // Flat direction from the enemy to the other body, used for knockback both ways.
            Vector3 v = new Vector3(col.transform.position.x - transform.position.x, 0, col.transform.position.z - transform.position.z);
            v.Normalize();
            // The player is pushed at speed 5 and stunned for 0.1 s, but only if not already
            // stunned, so a long contact does not keep pushing.
            if (col.gameObject.tag == "Player" && col.gameObject.GetComponent<Mover>().stun <= 0)
            {
                col.gameObject.GetComponent<Mover>().stun = 0.1f;
                col.gameObject.GetComponent<Rigidbody>().velocity = v * 5;
            }
			if (stun <= 0)
            {
				// The enemy recoils at speed 2 and pauses steering for 0.7 s; when that stun ends,
				// Update makes it seek the player.
				stun = 0.7f;
                rigidbody.velocity = -v * 2;
            }
            if (GetComponent<RPGstuff>().HP > 0)
            {
                // Only one battle coroutine runs at a time; inBattle is cleared by OnCollisionExit
                // or when a "Projo" dies.
                if (!inBattle)
                {
                    inBattle = true;
                    cbt = StartCoroutine(battle(0.5f, col));
                }
                return;
            }
        }
    }
    public IEnumerator Die(float delay)
    {
        yield return new WaitForSeconds(delay);
        Destroy(bar);
        Destroy(status);
        Destroy(gameObject);
    }
}

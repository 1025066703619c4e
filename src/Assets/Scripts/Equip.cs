/*
 * Handles an item lying on the ground, as either a sword or armour slot given by type. While the
 * player stands in its trigger, it shows how each stat would change compared with what is equipped
 * in that slot. On "Fire1" it swaps its stats and tint with the slot's, so the ground item then
 * holds the old gear. The player's slot data lives in RPGstuff.arm (attack, defense, maxHP, regen
 * as x, y, z, w) and armC (tint), both indexed by type.
 */
using UnityEngine;
using UnityEngine.UI;
public class Equip : MonoBehaviour {
    public enum e_type
    {
        SWORD,
        DEF
    };
    /// <summary>
    /// The enum value is used directly as the index into player.arm and player.armC.
    /// </summary>
    public e_type type = e_type.SWORD;
    public int attack = 0;
    public int defense =0;
    public int maxHP = 0;
    public float regenHP = 0;
    public Color color;
    Text atkT;
    Text defT;
    Text regT;
    Text hpT;
    void Start () 
    {
        // Tint comes from attack, maxHP and defense; a swap later replaces it with the equipped
        // item's tint.
        color = new Color(0.5f + attack / 20, 0.5f + maxHP / 30, 0.5f + defense / 20);
        atkT = GameObject.Find("AttackText").GetComponent<Text>();
        defT = GameObject.Find("DefenseText").GetComponent<Text>();
        regT = GameObject.Find("RegenText").GetComponent<Text>();
        hpT = GameObject.Find("HpText").GetComponent<Text>();
        gameObject.GetComponent<SpriteRenderer>().color = color;
	}
	
	void Update () 
    {
		
	}
    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            // Clears the Mover's updateStat while the player is on the item; OnTriggerExit sets it
            // back.
            col.gameObject.GetComponent<Mover>().updateStat = false;
            string s = type == e_type.DEF ? "armure" : "epee";
            RPGstuff player = col.gameObject.GetComponent<RPGstuff>();
            GameObject.Find("LootStats").GetComponent<Text>().enabled = true;
            GameObject.Find("StatsCard").GetComponent<Image>().enabled = true;
            GameObject.Find("Instructions").GetComponent<Text>().enabled = true;
            // This reduces to comparing this.attack with the equipped attack. Equipped 4 against 7
            // shows "+3" in cyan, and a stat that does not change leaves its text untouched.
            if (player.attack - player.arm[(int)type].x + this.attack < player.attack)
            {
                atkT.text = player.attack + "\n<color=red>-" + (player.arm[(int)type].x - this.attack) + "</color>";
                s += "<color=red> atq -" + (player.arm[(int)type].x - this.attack) + "</color>";
            }
            else if (player.attack - player.arm[(int)type].x + this.attack > player.attack)
            {
                atkT.text = player.attack + "\n<color=cyan>+" + (this.attack - player.arm[(int)type].x) + "</color>";
                s += "<color=cyan> atq +" + (this.attack - player.arm[(int)type].x) + "</color>";
            }

            if (player.defense - player.arm[(int)type].y + this.defense < player.defense)
            {
                defT.text = player.defense + "\n<color=red>-" + (player.arm[(int)type].y - this.defense) + "</color>";
                s += "<color=red> def -" + (player.arm[(int)type].y - this.defense) + "</color>";
            }
            else if (player.defense - player.arm[(int)type].y + this.defense > player.defense)
            {
                defT.text = player.defense + "\n<color=cyan>+" + (this.defense - player.arm[(int)type].y) + "</color>";
                s += "<color=cyan> def +" + (this.defense - player.arm[(int)type].y) + "</color>";
            }

            // Unlike the other stats, the HP line shows only the difference and not the current
            // value.
            if (player.MaxHP - player.arm[(int)type].z + this.maxHP < player.MaxHP)
            {
                hpT.text = "<color=red>-" + (player.arm[(int)type].z - this.maxHP )+ "</color>";
                s += "<color=red> hp-" + (player.arm[(int)type].z - this.maxHP) + "</color>";
            }
            else if (player.MaxHP - player.arm[(int)type].z + this.maxHP > player.MaxHP)
            {
                hpT.text = "<color=cyan>+" + (this.maxHP - player.arm[(int)type].z) + "</color>";
                s += "<color=cyan> hp+" + (this.maxHP - player.arm[(int)type].z) + "</color>";
            }

            if (player.regenHP - player.arm[(int)type].w + regenHP < player.regenHP)
            {
                regT.text = player.regenHP + "\n<color=red>-" + (player.arm[(int)type].w - this.regenHP) + "</color>";
                s += "<color=red> regen-" + (player.arm[(int)type].w - this.regenHP) + "</color>";
            }
            else if (player.regenHP - player.arm[(int)type].w + regenHP > player.regenHP)
            {
                regT.text = player.regenHP + "\n<color=cyan>+" + (this.regenHP - player.arm[(int)type].w) + "</color>";
                s += "<color=cyan> regen+" + (regenHP - player.arm[(int)type].w) + "</color>";
            }
            GameObject.Find("LootStats").GetComponent<Text>().text = s;
            // Reading input inside OnTriggerStay means a press counts only on frames when the
            // trigger reports contact.
            if (Input.GetButtonDown("Fire1"))
            {
                // Keeps the equipped values before the slot is overwritten, so they can be removed
                // from the player's totals and then given to this item.
                Vector4 temp = player.arm[(int)type];
                color = player.armC[(int)type];
                player.armC[(int)type] = GetComponent<SpriteRenderer>().color;
                GetComponent<SpriteRenderer>().color = color;
                player.attack -= (int)temp.x;
                player.attack += attack;
                player.defense -= (int)temp.y;
                player.defense += defense;
                player.MaxHP -= (int)temp.z;
                player.MaxHP += maxHP;
                player.regenHP -= temp.w;
                player.regenHP += regenHP;
                // The slot now holds this item's stats, and the item takes the old ones. A second
                // press swaps them back.
                player.arm[(int)type] = new Vector4(attack, defense, maxHP, regenHP);
                attack = (int)temp.x;
                defense = (int)temp.y;
                maxHP = (int)temp.z;
                regenHP = temp.w;
                GetComponent<AudioSource>().Play();
                // Moves the item to the player's position, so it stays inside the trigger and can
                // be swapped again.
                transform.position = col.gameObject.transform.position;
            }
        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            col.gameObject.GetComponent<Mover>().updateStat = true;
        }
        // The panel is hidden when any collider leaves, not only the player.
        GameObject.Find("LootStats").GetComponent<Text>().enabled = false;
        GameObject.Find("StatsCard").GetComponent<Image>().enabled = false;
        GameObject.Find("Instructions").GetComponent<Text>().enabled = false;
    }
}

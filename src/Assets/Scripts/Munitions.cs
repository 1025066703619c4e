/*
 * Loot pickup that grants munitions. While the player stands in its trigger, it shows the shared
 * loot panel with the amount. A Fire1 press adds the amount to the player's RPGstuff and switches
 * the pickup off.
 */
using UnityEngine;
using UnityEngine.UI;

public class Munitions : MonoBehaviour {
	public int muni;

	// Use this for initialization
	void Start () {
		// With int arguments, Random.Range excludes the upper bound, so this is always 1 plus the
		// saved level; level 3 gives 4.
		muni = Random.Range(1,2) + PlayerPrefs.GetInt("level");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void OnTriggerStay(Collider col){
		if(col.gameObject.tag == "Player"){
			RPGstuff pStuff = col.gameObject.GetComponent<RPGstuff>();
			GameObject.Find ("LootStats").GetComponent<Text>().enabled = true;
			GameObject.Find ("StatsCard").GetComponent<Image>().enabled = true;
			GameObject.Find ("Instructions").GetComponent<Text>().enabled = true;
			GameObject.Find ("LootStats").GetComponent<Text>().text = "munitions +"+muni;
			if(Input.GetButtonDown("Fire1")){
				pStuff.muni += muni;
				GameObject.Find ("LootStats").GetComponent<Text>().enabled = false;
				GameObject.Find ("StatsCard").GetComponent<Image>().enabled = false;
				GameObject.Find ("Instructions").GetComponent<Text>().enabled = false;
				// Turning off the collider and sprite leaves the object in place but stops it
				// being collected again.
				gameObject.GetComponent<BoxCollider>().enabled = false;
				gameObject.GetComponent<SpriteRenderer>().enabled = false;
				gameObject.GetComponent<AudioSource>().Play();
			}
		}
	}
	void OnTriggerExit(Collider col){
		GameObject.Find ("LootStats").GetComponent<Text>().enabled = false;
		GameObject.Find ("StatsCard").GetComponent<Image>().enabled = false;
		GameObject.Find ("Instructions").GetComponent<Text>().enabled = false;
	}
}

/*
 * Health pickup. At start it sizes its heal from the MaxHP of the object named "player". While the
 * player stands in its trigger, it shows the amount; a Fire1 press heals the player up to MaxHP
 * and destroys the pickup.
 */
using UnityEngine;
using UnityEngine.UI;

public class Potions : MonoBehaviour {
	public int hp;
	// Use this for initialization
	void Start () {
		// Range(0,6) yields 0 to 5, so one start in six takes this branch, where Range(1,2) is
		// always 1 and the heal equals MaxHP. Otherwise MaxHP is divided by 4 to 9 with integer
		// division; MaxHP 100 gives 25 down to 11.
		if (Random.Range (0, 6) == 1) {
			hp = GameObject.Find ("player").GetComponent<RPGstuff> ().MaxHP / Random.Range (1, 2);
		}else hp = GameObject.Find ("player").GetComponent<RPGstuff> ().MaxHP / Random.Range (4, 10);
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
			GameObject.Find ("LootStats").GetComponent<Text>().text = "potion hp+"+hp;
			if(Input.GetButtonDown("Fire1")){
				pStuff.HP += hp;
				if(pStuff.HP >pStuff.MaxHP)pStuff.HP = pStuff.MaxHP;
				GameObject.Find ("LootStats").GetComponent<Text>().enabled = false;
				GameObject.Find ("StatsCard").GetComponent<Image>().enabled = false;
				GameObject.Find ("Instructions").GetComponent<Text>().enabled = false;
				gameObject.GetComponent<BoxCollider>().enabled = false;
				gameObject.GetComponent<SpriteRenderer>().enabled = false;
				gameObject.GetComponent<AudioSource>().Play();
				Destroy(gameObject);
			}
		}
	}
	void OnTriggerExit(Collider col){
		GameObject.Find ("LootStats").GetComponent<Text>().enabled = false;
		GameObject.Find ("StatsCard").GetComponent<Image>().enabled = false;
		GameObject.Find ("Instructions").GetComponent<Text>().enabled = false;
	}
}

/*
 * Turns a chest into random loot. Touching the player fires the open animation, and Loot spawns
 * one prefab, rolls its Equip stats from the saved level, then destroys the chest.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Chest : MonoBehaviour {
	public GameObject[] Loots;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void Loot(){
		// Draws from Loots.Length to Loots.Length+2 fall to the else branch, so with 4 prefabs the
		// last one drops in 4 of 7 draws.
		int r = Random.Range (0, Loots.Length + 3);
		if (r < Loots.Length) {
			GameObject g = Instantiate (Loots [r], transform.position, Quaternion.identity);
			if (g.GetComponent<Equip> () != null && g.GetComponent<Equip> ().type == Equip.e_type.SWORD) {
				// level/2 is integer division: level 7 gives 3^1.5≈5.2, so attack is 10 to 20;
				// levels 0 and 1 give 0.
				g.GetComponent<Equip> ().attack = (int)(Random.Range (2, 5) * Mathf.Pow (PlayerPrefs.GetInt ("level") / 2, 1.5f));
				if (Random.Range (0, 600) == 1) {
					g.GetComponent<Equip> ().attack = 666;
					g.GetComponent<Equip> ().regenHP = 6.66f;
				}
			}else if (g.GetComponent<Equip> () != null) {
				g.GetComponent<Equip> ().defense = (int)(Random.Range (1, 3) * Mathf.Pow (PlayerPrefs.GetInt ("level") / 2, 1.5f));
				g.GetComponent<Equip> ().maxHP = Random.Range (4 * PlayerPrefs.GetInt ("level"), 7 * PlayerPrefs.GetInt ("level"));
				if (Random.Range (0, 600) == 1) {
					g.GetComponent<Equip> ().defense = 666;
					g.GetComponent<Equip> ().maxHP = 6666;
				}
			}
		} else {
			Instantiate (Loots [Loots.Length - 1], transform.position, Quaternion.identity);
		}
		Destroy (gameObject);
	}

	void OnCollisionEnter(Collision col){
		if (col.gameObject.tag == "Player") {
			GetComponent<Animator> ().SetTrigger ("open");
		}
	}
}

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
		int zaza = Random.Range (0, Loots.Length + 3);
		if (zaza < Loots.Length) {
			GameObject gz = Instantiate (Loots [zaza], transform.position, Quaternion.identity);
			if (gz.GetComponent<Equip> () != null && gz.GetComponent<Equip> ().type == Equip.e_type.SWORD) {
				gz.GetComponent<Equip> ().attack = (int)(Random.Range (2, 5) * Mathf.Pow (PlayerPrefs.GetInt ("level") / 2, 1.5f));
				if (Random.Range (0, 600) == 1) {
					gz.GetComponent<Equip> ().attack = 666;
					gz.GetComponent<Equip> ().regenHP = 6.66f;
				}
			}else if (gz.GetComponent<Equip> () != null) {
				gz.GetComponent<Equip> ().defense = (int)(Random.Range (1, 3) * Mathf.Pow (PlayerPrefs.GetInt ("level") / 2, 1.5f));
				gz.GetComponent<Equip> ().maxHP = Random.Range (4 * PlayerPrefs.GetInt ("level"), 7 * PlayerPrefs.GetInt ("level"));
				if (Random.Range (0, 600) == 1) {
					gz.GetComponent<Equip> ().defense = 666;
					gz.GetComponent<Equip> ().maxHP = 6666;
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

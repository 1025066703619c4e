/*
 * Level exit. While the player is in its trigger, it shows the shared loot panel with a next-level
 * prompt. Holding Fire1 raises the saved level by one and reloads the current scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NextLevel : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerExit(Collider col){
		GameObject.Find ("LootStats").GetComponent<Text>().enabled = false;
		GameObject.Find ("StatsCard").GetComponent<Image>().enabled = false;
		GameObject.Find ("Instructions").GetComponent<Text>().enabled = false;
	}
	void OnTriggerStay(Collider col){
		if(col.tag == "Player"){
			GameObject.Find ("LootStats").GetComponent<Text>().enabled = true;
			GameObject.Find ("StatsCard").GetComponent<Image>().enabled = true;
			GameObject.Find ("Instructions").GetComponent<Text>().enabled = true;
			GameObject.Find ("LootStats").GetComponent<Text>().text = "niveau suivant";
			if(Input.GetButton("Fire1")){
				// The raised level is read by Munitions and RPGstuff when the reloaded scene
				// starts.
				PlayerPrefs.SetInt("level",PlayerPrefs.GetInt("level")+1);
				SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
			}	
		}
	}
}

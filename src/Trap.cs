/*
 * Every second, once the level has run over two seconds, fires a projectile along the trap's
 * forward axis, spawned one unit ahead at height 0.07.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
public class Trap : MonoBehaviour {
	public GameObject projo;
	// Use this for initialization
	void Start () {
		StartCoroutine(trapAttack(1f));	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	IEnumerator trapAttack(float delay){
		while(true){
			if (Time.timeSinceLevelLoad > 2f) {
				GameObject pr = Instantiate (projo, new Vector3 (transform.position.x, 0.07f, transform.position.z) + transform.forward, Quaternion.identity);
				pr.GetComponent<EvilProjo> ().dir = transform.forward;
			}
			yield return new WaitForSeconds(delay);
		}
	}
}

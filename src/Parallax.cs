using UnityEngine;
using UnityEngine.SceneManagement;
public class Parallax : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		GetComponent<MeshRenderer>().material.mainTextureOffset += new Vector2 (GameObject.Find("player").GetComponent<Rigidbody>().velocity.x, GameObject.Find("player").GetComponent<Rigidbody>().velocity.z)/1000;	}
}

using UnityEngine;

public class Projo : MonoBehaviour {
	public Vector3 dir = Vector3.forward;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = new Vector3(transform.position.x,0.1f,transform.position.z);
		GetComponent<Rigidbody>().velocity = dir * 8;
	}
	void OnCollisionEnter(Collision col){
		if(col.contacts.Length >1 && col.gameObject.tag != "Projo" && col.gameObject.tag != "ennemy" && col.gameObject.tag != "Player")
			Destroy(gameObject);
	}
}

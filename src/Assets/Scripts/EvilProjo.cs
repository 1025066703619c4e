/*
 * Moves a projectile at constant speed every frame and, on hitting a Player-tagged object, damages
 * it, triggers its impact animation and removes itself.
 */
using UnityEngine;

public class EvilProjo : MonoBehaviour {
    public Vector3 dir = Vector3.forward;
    void Start () {
		
	}
	
	void Update () {
        GetComponent<Rigidbody>().velocity = dir * 8;
	}
    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Player")
        {
            // Damage is a twentieth of MaxHP; for example, MaxHP 100 removes 5 HP.
            col.gameObject.GetComponent<RPGstuff>().HP -= col.gameObject.GetComponent<RPGstuff>().MaxHP / 20;
            col.gameObject.transform.GetChild(0).GetChild(0).GetComponent<Animator>().SetTrigger("impact");
            Destroy(gameObject);
        }
        if (col.contacts.Length > 1)
        {
            Destroy(gameObject);
        }
    }
}

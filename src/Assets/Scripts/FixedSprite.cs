/*
 * Turns the object to face along the main camera's view direction every frame.
 */
using UnityEngine;

public class FixedSprite : MonoBehaviour {
    GameObject cam;
	void Start () {
        cam = Camera.main.gameObject;
        transform.forward = cam.transform.forward;
    }
	
	void Update () {
        transform.forward = cam.transform.forward;
    }
}

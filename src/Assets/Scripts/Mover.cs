/*
 * Runs the player each frame. It restarts the scene on a fall, copies RPGstuff stats into the UI,
 * eases the main camera toward a point that leads the player, and after a 1.5-second intro turns
 * axis input into rigidbody velocity. The facing vector dir follows input and is also the
 * direction of projectiles fired with Jump while ammo remains. At zero HP it slows time, fades the
 * music and starts Die, which loads the game-over scene. Update relies on the components that
 * Start caches.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Mover : MonoBehaviour {
	private Rigidbody rigidbody;
	public float speed;
	public float step;
	public Vector3 dir = Vector3.down;
	public float stun;
	public Text levelText;
	public Text gReady;
	public Text hpText;
	public Text atkText;
	public Text defText;
	public Text regenText;
	public Text ammoText;
	public Image lifebar;
	public Image lifebarMax;
	public GameObject projo;
	public bool updateStat = true;
	public GameObject miniMap;

	private RPGstuff stuff;
	private Transform camTransfo;

	public bool dirX;
	public bool dirY;
	private bool camMove = true;
	// Use this for initialization
	void Start () {
		rigidbody = GetComponent<Rigidbody>();
		dir = Vector3.back;
		stuff = GetComponent<RPGstuff>();
		camTransfo = Camera.main.transform;
	}
	
	// Update is called once per frame
	private float vitx;
	private float vity;
	void Update () {
		if(transform.position.y < -2f){
			SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
		}
		// Bar widths in pixels equal HP and MaxHP, at a fixed height of 25.
		lifebar.rectTransform.sizeDelta = new Vector2(stuff.HP,25);
		lifebarMax.rectTransform.sizeDelta = new Vector2(stuff.MaxHP,25);
		// Full HP shows pure green; otherwise the colour blends green and red weighted by the
		// HP/MaxHP ratio.
		lifebar.color = (stuff.HP == stuff.MaxHP)?Color.green:(stuff.HP/stuff.MaxHP)*Color.green+Color.red*(1-(stuff.HP/stuff.MaxHP));
		if (updateStat) {
			hpText.text = "";
			regenText.text = "" + stuff.regenHP;
			atkText.text = "" + stuff.attack;
			defText.text = "" + stuff.defense;
			ammoText.text = "" + stuff.muni;
		}
		levelText.text = "level " + PlayerPrefs.GetInt ("level");
		gReady.text = "level " + PlayerPrefs.GetInt ("level");
		if(Input.GetKey(KeyCode.Escape))SceneManager.LoadScene("title");
		// Following resumes once the squared horizontal distance between camera and player exceeds
		// 1.
		if (Mathf.Abs (new Vector2 (camTransfo.position.x - transform.position.x, camTransfo.position.z - transform.position.z).sqrMagnitude) > 1) {
			camMove = true;
		}
		if (camMove) {
			// The target leads the player by velocity divided by speed, so at full speed the
			// camera aims one unit ahead; height is then pinned to 8.
			camTransfo.position = Vector3.Lerp (camTransfo.position, transform.position + new Vector3 (vitx / speed, 0, vity / speed), Time.deltaTime*3);
			camTransfo.position = new Vector3 (camTransfo.position.x, 8, camTransfo.position.z);
			// Following stops within 0.1 of the target on both x and z, until the distance check
			// above fires again.
			if (Mathf.Abs (camTransfo.position.x - (transform.position.x + vitx / speed)) < 0.1f) {
				if (Mathf.Abs (camTransfo.position.z - (transform.position.z + vity / speed)) < 0.1f) {
					camMove = false;
				}
			}
		}
		miniMap.transform.localPosition = new Vector3(0,0, -15 - (PlayerPrefs.GetInt("level")/3));
		// Until 1.5 s after load, the ready text stays up and input is ignored.
		if(Time.timeSinceLevelLoad<1.5f)return;
		gReady.enabled = false;
		// While dead, music volume, pitch and edge-only strength change by deltaTime each frame,
		// and the return skips movement.
		if (stuff.HP <= 0) {
			GameObject.Find("MainBGM").GetComponent<AudioSource>().volume -= Time.deltaTime;
			GameObject.Find("MainBGM").GetComponent<AudioSource>().pitch -= Time.deltaTime;
			Time.timeScale = 1f/2f;
			Camera.main.GetComponent<UnityStandardAssets.ImageEffects.EdgeDetection>().enabled = true;
			Camera.main.GetComponent<UnityStandardAssets.ImageEffects.EdgeDetection>().edgesOnly += Time.deltaTime*1;
			StartCoroutine(Die(1.2f));
			return;
		}else{
			if(GameObject.Find("MainBGM").GetComponent<AudioSource>().volume <= 0){
				GameObject.Find("MainBGM").GetComponent<AudioSource>().volume = .4f;
				GameObject.Find("MainBGM").GetComponent<AudioSource>().pitch = 1f;
			}
		}
		// Time scale climbs back by 0.1 per frame after slow motion.
		if(Time.timeScale<1)Time.timeScale+=.1f;
		else Time.timeScale = 1;
		// step accumulates seconds spent moving; each full second yields one regen tick below.
		if (Mathf.Abs (rigidbody.velocity.x) > 0.1f || Mathf.Abs (rigidbody.velocity.z) > 0.1f){
			step+= Time.deltaTime;
		}
		// A thin box 0.4 ahead on the pressed side, tested against layer mask 1, detects a
		// blocker; movement then drops to a 0.1 creep.
		if(Mathf.Abs(Input.GetAxis("Horizontal"))>0 && Physics.OverlapBox(transform.position + new Vector3((Input.GetAxis("Horizontal")>0)?0.4f:-0.4f,0,0),new Vector3(0.25f,.01f,0.2f),Quaternion.identity,1).Length>0){
			vitx = (Input.GetAxis("Horizontal")>0)?0.1f:((Input.GetAxis("Horizontal")<0)?-0.1f:0);
			if(Mathf.Abs(Input.GetAxis("Vertical"))>0){
				dir = Vector3.zero;
			}
		}else if(dirX && Mathf.Abs(Input.GetAxis("Horizontal")) != 1){
			vitx = 0;
			if(Mathf.Abs(Input.GetAxis("Vertical"))>0){
				dir = Vector3.zero;
			}
		}else{
			// Facing turns horizontal only when not already facing along z.
			if(Mathf.Abs(Input.GetAxis("Horizontal"))>0 && dir.z == 0){
				dir = new Vector3((Input.GetAxis("Horizontal")>0)?1:-1,0,0);
			}
			// Only the axis sign counts, so speed is always 0 or ±speed.
			vitx = ((Input.GetAxis("Horizontal")>0)?1:((Input.GetAxis("Horizontal")<0)?-1:0))*speed;
		}
		if(Mathf.Abs(Input.GetAxis("Vertical"))>0 && Physics.OverlapBox(transform.position + new Vector3(0,0,0.4f*((Input.GetAxis("Vertical")>0)?1:-1)),new Vector3(.2f,.01f,0.25f),Quaternion.identity,1).Length>0){
			vity = (Input.GetAxis("Vertical")>0)?0.1f:((Input.GetAxis("Vertical")<0)?-0.1f:0);
			if(dir.x == 0 && dir.z == 0){
				dir = new Vector3(0,0,Input.GetAxis("Vertical")>0?1:-1);
			}
			if(Mathf.Abs(Input.GetAxis("Horizontal"))>0){
				dir.z = 0;
			}
		}else if(dirY && Mathf.Abs(Input.GetAxis("Vertical")) != 1){
			vity = 0;
		}else{
			vity = ((Input.GetAxis("Vertical")>0)?1:((Input.GetAxis("Vertical")<0)?-1:0))*speed;
			if(Mathf.Abs(Input.GetAxis("Vertical"))>0 && (Input.GetAxis("Horizontal") == 0 || dir.x == 0)){
				dir = new Vector3(0,0, Input.GetAxis("Vertical")>0?1:-1);
			}else if(Mathf.Abs(Input.GetAxis("Horizontal"))>0){
				dir.z = 0;
			}
		}
		// While stunned, velocity is left to physics.
		if(stun <= 0) rigidbody.velocity = new Vector3(vitx,rigidbody.velocity.y,vity);
		if(Mathf.Abs(Input.GetAxis("Horizontal"))==1){
			dirX = true;
		}else if(Mathf.Abs(Input.GetAxis("Horizontal"))==0){
			dirX = false;
		}
		if(Mathf.Abs(Input.GetAxis("Vertical"))==1){
			dirY = true;
		}else if(Mathf.Abs(Input.GetAxis("Vertical"))==0){
			dirY = false;
		}
		if(stun <=0){
			GetComponentInChildren<Animator>().SetFloat ("velocityX",rigidbody.velocity.x);
			GetComponentInChildren<Animator>().SetFloat ("velocityY",rigidbody.velocity.z);
		}else stun -= Time.deltaTime;
		// For example, regenHP 2 adds 2 HP per moving second, capped at MaxHP.
		if(step > 1){
			step -= 1;
			stuff.HP += stuff.regenHP;
			
			if(stuff.HP > stuff.MaxHP){
				stuff.HP = stuff.MaxHP;
			}
		}
		if(Input.GetButtonDown("Jump") && stuff.muni > 0){
			// The shot spawns one unit along dir, takes this attack value and costs one ammo.
			GameObject go = Instantiate(projo,transform.position+dir*1+Vector3.up*0.05f,Quaternion.identity);
			go.GetComponent<Projo>().dir = dir;
			go.GetComponent<RPGstuff>().attack = stuff.attack;
			stuff.muni --;
		}
	}
	void OnDrawGizmos(){
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(transform.position+new Vector3(0.5f,0,0.6f*((vity>0)?1:-1)),transform.position+new Vector3(-0.5f,0,0.4f*((vity>0)?1:-1)));
	}
	/// <summary>
	/// WaitForSeconds uses scaled time, so at the 0.5 death scale 1.2 s lasts 2.4 real seconds;
	/// timeScale is reset because it carries across scenes.
	/// </summary>
	public IEnumerator Die(float delay){
		yield return new WaitForSeconds(delay);
		Time.timeScale = 1;
		SceneManager.LoadScene("gamover");
	}
}

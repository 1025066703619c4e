/*
 * Holds a character's combat stats, and for the object tagged Player also persists them through
 * PlayerPrefs. Start restores the saved values once the saved level is above 1, and Update writes
 * them back every frame, so they survive the scene reload done by NextLevel. It also keeps
 * optional hp and status labels placed beside the character.
 */
using UnityEngine;
using UnityEngine.UI;

public class RPGstuff : MonoBehaviour {
//Menu
	public int MaxHP;
	public int attack;
	public int defense;
	public int muni;
	public float regenHP;
	//physique
	public float HP;
 	public Text hpBar;
	public Text status;
	/// <summary>
	/// Two slots, 0 for the weapon and 1 for defense going by the save keys. x, y and z are saved
	/// as ints, so fractional parts are dropped, while w is saved as a float.
	/// </summary>
	public Vector4[] arm = new Vector4[2];
	public Color[] armC = new Color[2];
	// Use this for initialization
	void Start () {
		// HP starts full from the inspector MaxHP; for a restored player it is then replaced by
		// the saved HP.
		HP = MaxHP;
		arm = new Vector4[2];
		arm[0] = Vector4.zero;
		arm[1] = Vector4.zero;
		armC[0] = new Color(1,1,1);
		armC[1] = new Color(1,1,1);
		// Levels 0 and 1 keep the inspector values, so a first reload from level 0 to 1 restores
		// nothing.
		if(PlayerPrefs.GetInt("level")>1 && gameObject.tag == "Player"){
			//saveFile read
			arm[0].x = PlayerPrefs.GetInt("weapX");
			arm[0].y = PlayerPrefs.GetInt("weapY");
			arm[0].z = PlayerPrefs.GetInt("weapZ");
			arm[0].w = PlayerPrefs.GetFloat("weapW");
			arm[1].x = PlayerPrefs.GetInt("defX");
			arm[1].y = PlayerPrefs.GetInt("defY");
			arm[1].z = PlayerPrefs.GetInt("defZ");
			arm[1].w = PlayerPrefs.GetFloat("defW");
			attack = PlayerPrefs.GetInt("attack");
			defense = PlayerPrefs.GetInt("defense");
			HP = PlayerPrefs.GetInt("HP");
			MaxHP = PlayerPrefs.GetInt("MaxHP");
			regenHP = PlayerPrefs.GetFloat("regenHP");
			muni = PlayerPrefs.GetInt("muni");
			armC[0] = new Color(PlayerPrefs.GetFloat("ColorR"),PlayerPrefs.GetFloat("ColorG"),PlayerPrefs.GetFloat("ColorB"));
			armC[1] = new Color(PlayerPrefs.GetFloat("ColorR2"),PlayerPrefs.GetFloat("ColorG2"),PlayerPrefs.GetFloat("ColorB2"));
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(hpBar != null){
			hpBar.text = "hp: "+(int)HP;
			status.text = "a: "+attack;
			// Only objects without an Ennemy component show defense; status is written whenever
			// hpBar is set.
			if(GetComponent<Ennemy>() == null)status.text += " d: "+defense;
			hpBar.rectTransform.localPosition = new Vector3(transform.position.x,transform.position.z+.5f,1.8f);
			status.rectTransform.localPosition = new Vector3(transform.position.x,transform.position.z-1,1.8f);
		}
		if (gameObject.tag == "Player") {
			PlayerPrefs.SetInt("weapX",(int)arm[0].x);
			PlayerPrefs.SetInt("weapY",(int)arm[0].y);
			PlayerPrefs.SetInt("weapZ",(int)arm[0].z);
			PlayerPrefs.SetFloat("weapW",arm[0].w);
			PlayerPrefs.SetInt("defX",(int)arm[1].x);
			PlayerPrefs.SetInt("defY",(int)arm[1].y);
			PlayerPrefs.SetInt("defZ",(int)arm[1].z);
			PlayerPrefs.SetFloat("defW",arm[1].w);
			PlayerPrefs.SetInt("attack",this.attack);
			PlayerPrefs.SetInt("defense",this.defense);
			PlayerPrefs.SetInt("HP",(int)this.HP);
			PlayerPrefs.SetInt("MaxHP",this.MaxHP);
			PlayerPrefs.SetInt("muni",this.muni);
			PlayerPrefs.SetFloat("regenHP",this.regenHP);
			PlayerPrefs.SetFloat("ColorR",armC[0].r);
			PlayerPrefs.SetFloat("ColorG",armC[0].g);
			PlayerPrefs.SetFloat("ColorB",armC[0].b);
			PlayerPrefs.SetFloat("ColorR2",armC[1].r);
			PlayerPrefs.SetFloat("ColorG2",armC[1].g);
			PlayerPrefs.SetFloat("ColorB2",armC[1].b);
		}
	}
}

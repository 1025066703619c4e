/*
 * Keeps the first MyUnitySingleton alive across scene loads and destroys the GameObject of any
 * later copy.
 */
using UnityEngine;

public class MyUnitySingleton : MonoBehaviour
{
	static MyUnitySingleton instance = null;
	public static MyUnitySingleton Instance
	{
		get { return instance; }
	}
	void Awake()
	{
		// This runs before the duplicate check, so a copy that is then destroyed still calls
		// PlaySound.
		GetComponent<BGMScripted>().PlaySound(); 
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		else
		{
			instance = this;
		}
		DontDestroyOnLoad(gameObject);
	}

}

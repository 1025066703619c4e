/*
 * Drives a game-over or title screen. Each frame it replaces the main camera's projection with a
 * fixed perspective frustum and writes a level-failed message. On Fire1 it plays a sound and sets
 * a loading text. The next frame sees that text, resets the saved level to 1 and loads the main
 * scene. Escape quits the application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour {
    public Text overtext;
    public Matrix4x4 originalProjection;
    public Camera camera;
    public GameObject command;
    bool controls;
    // Use this for initialization
    void Start () {
        camera = Camera.main.GetComponent<Camera>();
        originalProjection = camera.projectionMatrix;
        PlayerPrefs.SetInt("decor", 0);
    }
	
	// Update is called once per frame
	void Update () {
        //Distortion
        // View frustum size.
        float l = -0.3f; 
        float r = 0.3f; 
        float b = -0.2f;
        float t = 0.2f;
        // Perspective near and far planes.
        float n = Camera.main.nearClipPlane;
        float f = Camera.main.farClipPlane;
        Matrix4x4 m = originalProjection;

        // Change the projection matrix.
        m[0, 0] = 2.0F * n / (r - l);
        m[0, 1] = 0.0F;
        m[0, 2] = (r + l) / (r - l);
        m[0, 3] = 0.0F;

        m[1, 0] = 0.0F;
        m[1, 1] = 2.0F * n / (t - b);
        m[1, 2] = (t + b) / (t - b);
        m[1, 3] = 0.0F;

        m[2, 0] = 0.0F;
        m[2, 1] = 0.0F;
        m[2, 2] = -(f + n) / (f - n);
        m[2, 3] = -(2.0F * f * n) / (f - n);

        m[3, 0] = 0.0F;
        m[3, 1] = 0.0F;
        m[3, 2] = -1.0F;
        m[3, 3] = 0.0F;
        camera.projectionMatrix = m;
        // This is checked before the Fire1 test below, so the reload happens one frame after the
        // loading text is set.
        if (overtext.text == "chargement...")
        {
            PlayerPrefs.SetInt("level", 1);
            SceneManager.LoadScene("main");
        }
        if (overtext != null)
        {
            if (overtext.text != "chargement...")
            {
                // On the title scene the existing text is kept.
                if (SceneManager.GetActiveScene().name != "title")
                {
                    overtext.text = "le niveau " + PlayerPrefs.GetInt("level") + " a eu raison de vous \nappuyez sur E pour recommencer";
                }
            }
        }
        if (Input.GetButtonDown("Fire1"))
        {
            GetComponent<AudioSource>().Play();
            overtext.text = "chargement...";
        }
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }
	}
}

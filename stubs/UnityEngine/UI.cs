// Stand-in of the Unity engine: UnityEngine.UI's texts and images, UnityEngine.SceneManagement's scene manager, and EdgeDetection of Unity's Standard Assets.
namespace UnityEngine.UI {
	public class Graphic : Behaviour {
		public Color color = new Color(1, 1, 1);
		public RectTransform rectTransform => (RectTransform)transform;
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Image : Graphic {
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
		public int buildIndex;
	}

	public static class SceneManager {
		public static Scene GetActiveScene() => new Scene { name = Engine.scenes[Engine.active].name, buildIndex = Engine.active };
		public static void LoadScene(string sceneName) {
			Engine.pending = Engine.scenes.FindIndex(s => s.name == sceneName);
		}
		public static void LoadScene(int sceneBuildIndex) {
			Engine.pending = sceneBuildIndex;
		}
	}
}

namespace UnityStandardAssets.ImageEffects {
	/// <summary>
	/// Draws nothing here; the Standard Assets effect outlines edges on the camera image.
	/// </summary>
	public class EdgeDetection : UnityEngine.MonoBehaviour {
		public float edgesOnly;
	}
}

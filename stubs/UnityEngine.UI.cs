// Stand-in for Unity's UI Text and Image and its SceneManager, not Unity's code.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public float fillAmount;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // At the start of the next frame, that is at the end of this one, the scene's objects go and the example builds the named one.
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}

// Stand-ins for Unity's SceneManager and Button and for TextMeshPro's text.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static string loadedScene;

        // Unloads every object and pending call, as Unity does.
        public static void LoadScene(string sceneName)
        {
            Console.WriteLine("Scene loaded: " + sceneName);
            Engine.Unload();
            loadedScene = sceneName;
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public bool interactable = true;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text;
    }
}

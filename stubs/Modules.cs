// Stand-in for Unity's engine: the static services (time, input, log, application, render settings), the UI
// and TextMesh Pro components, and scene loading.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        // Keys and buttons pressed this frame; axes stay as the host last set them.
        internal static readonly HashSet<object> pressed = new HashSet<object>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

        public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    }

    public static class Application
    {
        // Records that the game asked to quit.
        public static bool quitRequested { get; internal set; }

        public static void Quit()
        {
            quitRequested = true;
        }
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color { get; set; }
    }

    public class Dropdown : Behaviour
    {
        public int value { get; set; }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text { get; set; }
    }

    public class TextMeshPro : UnityEngine.Behaviour
    {
        public UnityEngine.Color color { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }

        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // The scene names in build order, as the host sets them.
        internal static string[] buildScenes = { "Scene" };
        internal static int active;

        public static Scene GetActiveScene() => new Scene { buildIndex = active, name = buildScenes[active] };

        public static void LoadScene(string sceneName)
        {
            LoadScene(Array.IndexOf(buildScenes, sceneName));
        }

        // Destroys every object that DontDestroyOnLoad does not keep; the new scene's objects are the host's to make.
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= buildScenes.Length)
            {
                Debug.Log("Scene " + sceneBuildIndex + " couldn't be loaded: it is not in the build.");
                return;
            }
            foreach (GameObject gameObject in GameObject.scene.Where(g => !g.kept).ToArray())
            {
                Object.Destroy(gameObject);
            }
            active = sceneBuildIndex;
        }
    }
}

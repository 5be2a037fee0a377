// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes loaded by name; the host builds their objects in sceneLoaded.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement;

public enum LoadSceneMode { Single }

public struct Scene
{
    public string name { get; internal set; }
    public int buildIndex { get; internal set; }
}

public static class SceneManager
{
    internal static Scene active;

    public static event Action<Scene, LoadSceneMode> sceneLoaded;

    public static Scene GetActiveScene() => active;

    public static void LoadScene(string sceneName)
    {
        foreach (GameObject g in Engine.all.Where(g => !g.Root.ddol).ToArray())
            Engine.DestroyNow(g);
        string digits = new string(sceneName.Where(char.IsDigit).ToArray());
        active = new Scene { name = sceneName, buildIndex = digits == "" ? 0 : int.Parse(digits) + 1 };
        sceneLoaded?.Invoke(active, LoadSceneMode.Single);
    }
}

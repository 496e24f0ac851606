// Stand-in for the engine (Unity): scene loads by name. A load happens at the end of the frame:
// every live object that is not kept is destroyed, and the host is told to build the new scene.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static Scene active;
        private static string pending;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void LoadPending()
        {
            if (pending == null) return;
            // Kept: objects marked DontDestroyOnLoad and spawned network objects.
            foreach (var o in Engine.objects.Where(o => o.live && o.root == o && !o.kept && !(o.GetComponent<Unity.Netcode.NetworkObject>()?.IsSpawned ?? false)).ToList())
            {
                Engine.DestroyNow(o);
            }
            active = new Scene { name = pending };
            pending = null;
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            active = default;
            pending = null;
        }
    }
}

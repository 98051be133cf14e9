// Stand-in for UnityEngine.SceneManagement: LoadScene takes effect at the end of the frame (see
// Engine.cs), then sceneLoaded is raised, and the host builds that scene's objects from it.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        readonly string sceneName;

        internal Scene(string name) { sceneName = name; }

        public string name { get { return sceneName; } }

        public static bool operator ==(Scene a, Scene b) { return a.sceneName != null && a.sceneName == b.sceneName; }

        public static bool operator !=(Scene a, Scene b) { return !(a == b); }

        public override bool Equals(object o) { return o is Scene s && this == s; }

        public override int GetHashCode() { return sceneName == null ? 0 : sceneName.GetHashCode(); }
    }

    public static class SceneManager
    {
        static string active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }

        public static Scene GetActiveScene() { return new Scene(active); }

        /// <summary>A valid scene only while that scene is loaded, as in Unity.</summary>
        public static Scene GetSceneByName(string name) { return name == active ? new Scene(active) : default(Scene); }

        internal static void Activate(string name) { active = name; }

        internal static void RaiseLoaded() { sceneLoaded?.Invoke(new Scene(active), LoadSceneMode.Single); }

        internal static void Reset()
        {
            active = null;
            sceneLoaded = null;
        }
    }
}

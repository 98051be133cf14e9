// Builds each scene's objects when SceneManager raises sceneLoaded, as Unity does from the scene
// files; registers the assets that Resources.Load is asked for.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    static class Scenes
    {
        public static void Register()
        {
            Build.Reset();
            Assets.Register();
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                switch (scene.name)
                {
                    case "UIScene": UIScene.Build(); break;
                    case "MainScene": MainScene.Build(); break;
                    case "GarageScene": GarageScene.Build(); break;
                    default:
                        if (scene.name.StartsWith("Level_")) LevelScenes.Build(int.Parse(scene.name.Substring(6)));
                        break;
                }
            };
        }
    }
}

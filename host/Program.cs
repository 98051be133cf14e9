// The start: does Unity's part for the game's scripts. It loads the first scene, UIScene, builds each
// scene's objects when it loads (Scenes.cs), and reads the player's commands from standard input
// (Commands.cs); frames run during "wait" and one after each other command.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Start();
            new Commands(System.Console.In).Run();
            return 0;
        }

        /// <summary>A fresh world that loads UIScene at its first frame.</summary>
        public static void Start()
        {
            Engine.Reset();
            Scenes.Register();
            SceneManager.LoadScene("UIScene");
            Engine.Frame();
        }
    }
}

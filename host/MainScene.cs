// MainScene: the main menu's backdrop and the endless chase.
using UnityEngine;
using static Host.Build;

namespace Host
{
    static class MainScene
    {
        public static void Build()
        {
            GameObject camera = Obj("Main Camera", null, 0, 11.5f, -14f, "MainCamera");
            camera.AddComponent<Camera>();
            AudioSource music = camera.AddComponent<AudioSource>();
            music.clip = Sound("lobby");
            music.Play();
        }
    }
}

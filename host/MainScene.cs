// MainScene: the main menu's backdrop and the endless chase, with the camera's flicker effect, the run
// clock (Addspeed) and the border that logs what touches it.
using UnityEngine;
using static Host.Build;

namespace Host
{
    static class MainScene
    {
        public static void Build()
        {
            GameObject camera = Chase.Camera();
            camera.AddComponent<CameraEffect>();
            camera.AddComponent<Addspeed>().isplay = true;
            Chase.Build(camera);
            GameObject border = Obj("TopBorder", null, 0, 0, 150);
            border.AddComponent<BoxCollider>().isTrigger = true;
            border.AddComponent<ObjectCollision>();
        }
    }
}

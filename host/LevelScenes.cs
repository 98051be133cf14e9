// Level_1..Level_6: the chase of MainScene with the map's script on the camera (CountDown on 1,
// Level2 on 2 and 6, DestroyVehicle on 3 and 4, Combo on 5), the safe point and its markers, and on
// the passenger maps the pick-up point A and the drop-off point B.
using UnityEngine;
using static Host.Build;

namespace Host
{
    static class LevelScenes
    {
        public static void Build(int map)
        {
            GameObject camera = Chase.Camera();
            GameObject player = Chase.Build(camera);

            GameObject safePoint = Obj("SafePoint", camera.transform);
            SafePoint safe = safePoint.AddComponent<SafePoint>();
            float[,] markers = { { 0, 60 }, { 30, 40 }, { -30, 40 } };
            safe.safepoint = new GameObject[3];
            for (int i = 0; i < 3; i++) safe.safepoint[i] = Obj("Marker (" + i + ")", safePoint.transform, markers[i, 0], -11.5f, markers[i, 1]);
            safe.safe1 = Prefab("Safe");
            safe.safe1.AddComponent<BoxCollider>().isTrigger = true;
            safe.safe1.AddComponent<A_Point>();
            safePoint.SetActive(false);

            switch (map)
            {
                case 1:
                    camera.AddComponent<CountDown>();
                    break;
                case 2:
                case 6:
                    GameObject a = Obj("A", null, 0, 0, 50);
                    a.AddComponent<BoxCollider>().isTrigger = true;
                    a.AddComponent<A_Point>();
                    GameObject b = Obj("B", null, 0, 0, 150);
                    b.AddComponent<BoxCollider>().isTrigger = true;
                    b.AddComponent<B_Point>();
                    Level2 level = camera.AddComponent<Level2>();
                    level.A = a;
                    level.B = b;
                    Obj("Passengers").AddComponent<Level2_button>();
                    break;
                case 3:
                case 4:
                    camera.AddComponent<DestroyVehicle>().tishi = Art("Digit", 10);
                    break;
                case 5:
                    camera.AddComponent<Combo>().tishi = Art("Digit", 10);
                    break;
            }
        }
    }
}

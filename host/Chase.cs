// The chase that MainScene and the level maps share: the player's car, the police spawner and the Car
// group under the camera's follow, the nine ground tiles, the spawn and centre markers, the smoke
// holder and a Slow zone.
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    static class Chase
    {
        public static GameObject Camera()
        {
            // The camera starts at (0, 11.5, -14) and plays its lobby clip at once.
            GameObject camera = Host.Build.Camera(0, 11.5f, -14f);
            camera.GetComponent<AudioSource>().Play();
            camera.AddComponent<CameraShack>();
            return camera;
        }

        public static GameObject Build(GameObject camera)
        {
            GameObject[] grounds = new GameObject[9];
            // Each row is an (x, z) pair. Row 0 is the centre tile at the origin, which becomes
            // startGround, and the other eight surround it 100 units apart.
            float[,] grid = { { 0, 0 }, { -100, 100 }, { 0, 100 }, { 100, 100 }, { -100, 0 }, { 100, 0 }, { -100, -100 }, { 0, -100 }, { 100, -100 } };
            for (int i = 0; i < 9; i++)
            {
                grounds[i] = Obj("Ground" + i, null, grid[i, 0], 0, grid[i, 1]);
                // The ground tiles are triggers, not solid colliders.
                grounds[i].AddComponent<BoxCollider>().isTrigger = true;
            }
            Obj("SpawnPoint", null, 0, 0, -10);
            Obj("Center", null, 0, 0, 0);
            Obj("Smoke");
            Obj("Car", null, 0, 0, 0, "Car");
            GameObject slow = Obj("Slow", null, 0, 0, 60);
            slow.AddComponent<BoxCollider>().isTrigger = true;
            slow.AddComponent<Slow>();

            // The spawner hangs under the camera, so its points follow the camera. The y of -11.5
            // cancels the camera's height: with the camera at (0, 11.5, -14) and no rotation,
            // Point (3) at local (0, -11.5, 70) lands at world (0, 0, 56).
            GameObject spawn = Obj("EnemySpawn", camera.transform);
            Enemy enemy = spawn.AddComponent<Enemy>();
            float[,] points = { { -40, 0 }, { 40, 0 }, { 0, -40 }, { 0, 70 } };
            enemy.generating = new GameObject[4];
            for (int i = 0; i < 4; i++) enemy.generating[i] = Obj("Point (" + i + ")", spawn.transform, points[i, 0], -11.5f, points[i, 1]);

            GameObject player = Obj("Player", null, 0, 0, 0, "Player");
            Obj("jiaxue", player.transform).AddComponent<ParticleSystem>();
            Obj("Dir", player.transform);
            // The Warning ring starts inactive and its Circle fill starts at 0, that is, empty.
            Img(player.transform, "Warning", "WarningRing", false);
            Img(player.transform, "Warning/Circle", "WarningFill").fillAmount = 0;
            Img(player.transform, "Warning/BigCircle", "WarningRing");
            GameObject shield = Obj("InvictusEffect", player.transform);
            shield.AddComponent<ParticleSystem>();
            shield.SetActive(false);
            // The Player script is added only after its children exist, and its fields are set
            // right after.
            Player script = player.AddComponent<Player>();
            script.camera = camera;
            script.grounds = grounds;
            script.startGround = grounds[0];
            script.smokes = Assets.Smokes;
            script.boomEffect = Assets.Explosion;
            player.AddComponent<PickUp>();
            player.AddComponent<Circle>();
            return player;
        }
    }
}

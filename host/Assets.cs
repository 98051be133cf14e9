// The prefabs and art that the scripts instantiate or load: police cars (Model/Car_<ID>), the player's
// cars (Vehicle/Car_<ID>) and their garage previews (Vehicle/View/Car_<ID>), the car icons, the
// explosion, smoke and the six drops. Made fresh for each world; blank art.
using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// Fields are filled by Register and read later. PoliceCar copies Explosion and the six drops
    /// into each Track, and Chase.Build hands Explosion and Smokes to the Player.
    /// </summary>
    static class Assets
    {
        public static GameObject Explosion, MoneyDrop, SpeedDrop, InvincibleDrop, SmallPack, MiddlePack, MostPack;
        public static GameObject[] Smokes;

        /// <summary>
        /// Each ID becomes a resource key. For example, police ID 2001 gives "Model/Car_2001" and
        /// player ID 1001 gives "Vehicle/Car_1001", "Vehicle/View/Car_1001" and "Icon/Car_1001".
        /// </summary>
        static readonly int[] policeCars = { 2001, 2002, 2003, 2004 };
        static readonly int[] playerCars = { 1001, 1002, 1003, 1004 };

        public static void Register()
        {
            // The effects and drops must be built before the car loops, because PoliceCar reads
            // these fields and would otherwise store null in its Track.
            Explosion = Effect("Explosion");
            Smokes = new[] { Effect("SmokeLight"), Effect("SmokeMiddle"), Effect("SmokeHeavy") };
            MoneyDrop = Drop("MoneyDrop", "Money", "chaopiao_diaoluo", "chaopiao_shiqu");
            // MoneyDrop is the only drop that also gets a MeshRenderer on top of what Drop adds.
            MoneyDrop.AddComponent<MeshRenderer>();
            SpeedDrop = Drop("SpeedDrop", "jiasu", "P_jiasu");
            InvincibleDrop = Drop("InvincibleDrop", "wudi", "P_wudi");
            SmallPack = Drop("SmallPack", "small", "P_hudun01");
            MiddlePack = Drop("MiddlePack", "middle", "P_hudun02");
            MostPack = Drop("MostPack", "most", "P_hudun03");
            foreach (int id in policeCars) Resources.Add("Model/Car_" + id, PoliceCar(id));
            foreach (int id in playerCars)
            {
                Resources.Add("Vehicle/Car_" + id, PlayerCar(id));
                Resources.Add("Vehicle/View/Car_" + id, Preview(id));
                // Art caches by name, so any later Art("Icon/Car_1001") returns this same sprite
                // object.
                Resources.Add("Icon/Car_" + id, Art("Icon/Car_" + id));
            }
        }

        static GameObject Effect(string name)
        {
            GameObject effect = Prefab(name);
            effect.AddComponent<ParticleSystem>();
            return effect;
        }

        /// <summary>
        /// The tag also names the sound, so a drop tagged "Money" plays Sound("Money"). Each
        /// particle name becomes its own child with a ParticleSystem; for example, MoneyDrop gets
        /// two children and the others get one.
        /// </summary>
        static GameObject Drop(string name, string tag, params string[] particles)
        {
            GameObject drop = Prefab(name);
            drop.tag = tag;
            // The collider is a trigger, so the drop reaches scripts through OnTrigger messages
            // rather than collisions.
            drop.AddComponent<BoxCollider>().isTrigger = true;
            drop.AddComponent<AudioSource>().clip = Sound(tag);
            foreach (string particle in particles) Obj(particle, drop.transform).AddComponent<ParticleSystem>();
            return drop;
        }

        /// <summary>A police car: Track with its drops, the trail effects at health 2 and 1.</summary>
        static GameObject PoliceCar(int id)
        {
            GameObject car = Prefab("Car_" + id);
            car.tag = "Enemy";
            car.AddComponent<BoxCollider>();
            car.AddComponent<AudioSource>().clip = Sound("siren");
            Obj("Body", car.transform).AddComponent<MeshRenderer>();
            Obj("tuowei02_mesh", car.transform).AddComponent<ParticleSystem>();
            Obj("tuowei03_mesh", car.transform).AddComponent<ParticleSystem>();
            // Both trail children are created active and then switched off. Find looks them up by
            // name, so these names must stay unique under the car.
            car.transform.Find("tuowei02_mesh").gameObject.SetActive(false);
            car.transform.Find("tuowei03_mesh").gameObject.SetActive(false);
            Track track = car.AddComponent<Track>();
            track.boomEffect = Explosion;
            track.moneyDrop = MoneyDrop;
            track.jiasuDrop = SpeedDrop;
            track.wudiDrop = InvincibleDrop;
            track.smallDrop = SmallPack;
            track.middleDrop = MiddlePack;
            track.mostDrop = MostPack;
            return car;
        }

        /// <summary>The player's car model: collider and renderer, the Back marker, the boost effect.</summary>
        static GameObject PlayerCar(int id)
        {
            GameObject model = Prefab("Car_" + id);
            model.tag = "PlayerModel";
            model.AddComponent<BoxCollider>();
            model.AddComponent<MeshRenderer>();
            Obj("SA_Veh_Body", model.transform).AddComponent<MeshRenderer>();
            // Back sits 2 units behind the model's origin along its local z axis.
            Obj("Back", model.transform, 0, 0, -2);
            Obj("AddSpeed", model.transform).AddComponent<ParticleSystem>();
            // The AddSpeed effect starts inactive.
            model.transform.Find("AddSpeed").gameObject.SetActive(false);
            return model;
        }

        static GameObject Preview(int id)
        {
            // The preview carries a "_View" suffix, so "Car_1001" becomes "Car_1001_View", and it
            // is tagged "Model" rather than "PlayerModel".
            GameObject view = Prefab("Car_" + id + "_View");
            view.tag = "Model";
            view.AddComponent<MeshRenderer>();
            view.AddComponent<CarView>();
            return view;
        }
    }
}

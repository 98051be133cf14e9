// Helpers for the scene builders: objects by path, UI parts and registered stand-in art.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    static class Build
    {
        /// <summary>The Text components that carry a LocalizationUI, for Localization.uiText.</summary>
        public static readonly List<Text> Labels = new List<Text>();

        /// <summary>The UI object at path under parent; missing ones along the path are made.</summary>
        public static GameObject UI(Transform parent, string path, bool active = true)
        {
            Transform t = parent;
            foreach (string name in path.Split('/'))
            {
                Transform child = t.Find(name);
                if (child == null)
                {
                    child = new GameObject(name, typeof(RectTransform)).transform;
                    child.SetParent(t, false);
                }
                t = child;
            }
            t.gameObject.SetActive(active);
            return t.gameObject;
        }

        /// <summary>A plain object at a position local to parent (or a root at a world position).</summary>
        public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = null)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, z);
            if (tag != null) go.tag = tag;
            return go;
        }

        public static T Add<T>(this GameObject go) where T : Component
        {
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        public static Text Label(Transform parent, string path, string text = "", int langId = -1, bool active = true)
        {
            Text label = UI(parent, path, active).Add<Text>();
            label.text = text;
            if (langId >= 0)
            {
                label.gameObject.Add<LocalizationUI>().LangId = langId;
                Labels.Add(label);
            }
            return label;
        }

        public static Image Img(Transform parent, string path, string sprite = null, bool active = true)
        {
            Image image = UI(parent, path, active).Add<Image>();
            if (sprite != null) image.sprite = Art(sprite);
            return image;
        }

        public static Button Btn(Transform parent, string path, bool active = true)
        {
            GameObject go = UI(parent, path, active);
            go.Add<Image>();
            return go.Add<Button>();
        }

        public static T Script<T>(Transform parent, string path, bool active = true) where T : Component
        {
            return UI(parent, path, active).Add<T>();
        }

        static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

        /// <summary>A blank sprite standing for the named art.</summary>
        public static Sprite Art(string name)
        {
            if (!sprites.TryGetValue(name, out Sprite s)) sprites[name] = s = Sprite.Named(name);
            return s;
        }

        public static Sprite[] Art(string prefix, int count)
        {
            Sprite[] list = new Sprite[count];
            for (int i = 0; i < count; i++) list[i] = Art(prefix + i);
            return list;
        }

        /// <summary>A silent clip standing for the named sound.</summary>
        public static AudioClip Sound(string name)
        {
            if (!clips.TryGetValue(name, out AudioClip c)) clips[name] = c = AudioClip.Named(name);
            return c;
        }

        /// <summary>A UI prefab that is only an image of the named art (health pips, stat icons).</summary>
        public static GameObject ImagePrefab(string name)
        {
            GameObject prefab = Prefab(name, true);
            prefab.Add<Image>().sprite = Art(name);
            return prefab;
        }

        /// <summary>The Main Camera with the AudioSource that UIManager sets the music volume on.</summary>
        public static GameObject Camera(float x, float y, float z)
        {
            GameObject camera = Obj("Main Camera", null, x, y, z);
            camera.AddComponent<UnityEngine.Camera>();
            camera.AddComponent<AudioSource>().clip = Sound("lobby");
            return camera;
        }

        /// <summary>A prefab: an object outside the world, a source for Instantiate.</summary>
        public static GameObject Prefab(string name, bool ui = false)
        {
            GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            return Engine.MakeAsset(go);
        }

        public static void Reset()
        {
            Labels.Clear();
        }
    }
}

// GarageScene: the garage screen (GarageUI, GarageLocalization, GarageAudio) with its car cards, the
// stat widgets, the preview holder and the upgrade effect. CardRow stands in for Unity's scroll view.
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    static class GarageScene
    {
        /// <summary>
        /// Builds every object of the garage screen that its scripts look up, then wires them to
        /// GarageUI; parents are made before the lookups that need them.
        /// </summary>
        public static void Build()
        {
            // This camera's AudioSource carries the "lobby" clip.
            Camera(0, 1, -10);

            GameObject canvas = new GameObject("GarageCanvas", typeof(RectTransform));
            Transform c = canvas.transform;
            // Build.UI makes each missing object along a path, so "Garage" exists here before any
            // "Garage/..." child is added under it.
            Image garage = Img(c, "Garage", "GarageBackground0");
            garage.gameObject.Add<Animator>();
            Img(c, "Garage/Money", "MoneyBag");
            Label(c, "Garage/Money/Text");
            Button buy = Btn(c, "Garage/Control/Buy");
            // A language id of zero or more puts a LocalizationUI on the label and adds it to
            // Build.Labels, which become GarageLocalization.uiText below.
            Label(c, "Garage/Control/Buy/Text", "Buy", 27);
            Label(c, "Garage/Control/Buy/Acquire");
            // Use, Equiped and Upgrade start hidden; only Buy starts shown.
            Button use = Btn(c, "Garage/Control/Use", false);
            Label(c, "Garage/Control/Use/Text", "Equip", 28);
            Button equiped = Btn(c, "Garage/Control/Equiped", false);
            Label(c, "Garage/Control/Equiped/Text", "Equipped", 40);
            Button upgrade = Btn(c, "Garage/Control/Upgrade", false);
            Label(c, "Garage/Control/Upgrade/Text", "Upgrade", 29);
            Label(c, "Garage/Control/Upgrade/MoneyText");
            Btn(c, "Garage/Left");
            Btn(c, "Garage/Right");
            Img(c, "Garage/Max", "Max", false);
            Label(c, "Garage/Max/Text", "Max", 41);
            Img(c, "Garage/BG", "Shade", false);
            Img(c, "Garage/Fail", "Notice", false).gameObject.Add<Animator>();
            Label(c, "Garage/Fail/Text", "Not enough coins", 30);
            // Close hides both the notice and its shade, so Fail and BG must already exist for
            // these Finds.
            Btn(c, "Garage/Fail/Close").gameObject.Add<ButtonAnimation>().closeUI = new[] { c.Find("Garage/Fail").gameObject, c.Find("Garage/BG").gameObject };
            // The assignment above yields the array, not the component, so the button's
            // ButtonAnimation is fetched again here.
            c.Find("Garage/Fail/Close").GetComponent<ButtonAnimation>().openUI = new GameObject[0];
            Btn(c, "Garage/Fail/Watch").gameObject.Add<ButtonAnimation>();
            Img(c, "Garage/WatchFail", "WatchFail", false);

            // Viewport/Content and the scrollbar are made before CardRow is added, because its
            // Awake looks up the scrollbar by path.
            GameObject row = UI(c, "Car");
            ((RectTransform)row.transform).sizeDelta = new Vector2(720, 300);
            UI(c, "Car/Viewport/Content");
            UI(c, "Car/Scrollbar Horizontal").Add<Scrollbar>();
            row.AddComponent<CardRow>();
            foreach (string widget in new[] { "Defense/Health", "Speed/Star" })
                for (int i = 0; i < 5; i++) UI(c, "Widgets/" + widget + (i == 0 ? "" : "-" + i));
            Label(c, "Widgets/Defense/Text", "Defense", 38);
            Label(c, "Widgets/Speed/Text", "Speed", 39);

            Obj("CarView", null, 0, 0, 5);
            Obj("UpgradeParticle").AddComponent<ParticleSystem>();

            GarageUI ui = canvas.AddComponent<GarageUI>();
            ui.buyButton = buy.gameObject;
            ui.useButton = use.gameObject;
            ui.upgradeButton = upgrade.gameObject;
            ui.equipedButton = equiped.gameObject;
            ui.failNotice = c.Find("Garage/Fail").gameObject;
            // Art caches sprites by name, so GarageBackground0 here is the same Sprite shown on
            // "Garage" above.
            ui.background = Art("GarageBackground", 5);
            ui.carScrollPrefab = Card();
            ui.healthPrefabs = new GameObject[5];
            ui.speedPrefabs = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                ui.healthPrefabs[i] = ImagePrefab("DefenseIcon" + i);
                ui.speedPrefabs[i] = ImagePrefab("SpeedIcon" + i);
            }
            // The labels are copied before the list is cleared, so a later scene's builder starts
            // with an empty list.
            canvas.AddComponent<GarageLocalization>().uiText = Labels.ToArray();
            Labels.Clear();
            canvas.AddComponent<GarageAudio>();
        }

        /// <summary>The card that GarageUI copies for each car: Background with the car's icon.</summary>
        static GameObject Card()
        {
            // A UI prefab, so the card and its images have RectTransforms.
            GameObject card = Prefab("CarCard", true);
            Img(card.transform, "Background", "CardBackground");
            Img(card.transform, "Background/CarView");
            return card;
        }
    }

    /// <summary>Unity's scroll view and row layout: the horizontal scrollbar's value moves the row of
    /// cards, and the card that GarageUI.ViewMove snaps to for a value lies at x 0.</summary>
    sealed class CardRow : MonoBehaviour
    {
        /// <summary>
        /// The spacing in x between neighbouring cards.
        /// </summary>
        const float CardWidth = 240;

        void Awake()
        {
            // The listener moves cards as soon as the value changes; Update also places cards
            // added after a change.
            transform.Find("Scrollbar Horizontal").GetComponent<Scrollbar>().onValueChanged.AddListener(Layout);
        }

        /// <summary>Lays out cards that GarageUI adds; a value change lays them out at once.</summary>
        void Update()
        {
            Layout(transform.Find("Scrollbar Horizontal").GetComponent<Scrollbar>().value);
        }

        void Layout(float value)
        {
            Transform content = transform.Find("Viewport/Content");
            int count = content.childCount;
            // With fewer than two cards there is nothing to scroll, and positions stay as they
            // are.
            if (count < 2) return;
            float focus = count - 1;
            for (int i = 0; i < count - 1; i++)
            {
                // Finds the pair of snap values around the scrollbar value and interpolates a
                // fractional card index between them.
                float from = Snap(i, count), to = Snap(i + 1, count);
                if (value <= to)
                {
                    // Example with 4 cards: snaps are 0, 0.474, 0.948 and 1; value 0.237 lies in
                    // the first pair, so focus is 0.5.
                    focus = to > from ? i + (value - from) / (to - from) : i + 1;
                    break;
                }
            }
            for (int i = 0; i < count; i++)
                content.GetChild(i).position = new Vector3(CardWidth * (i - focus), 0, 0);
        }

        /// <summary>The scrollbar value at which ViewMove centres card i: 0.948 / (count - 2) per card,
        /// the last one at 1.</summary>
        static float Snap(int i, int count)
        {
            // Example with 5 cards: the step is 0.316, so the snaps are 0, 0.316, 0.632, 0.948 and
            // 1.
            return i == count - 1 ? 1f : System.Math.Min(1f, 0.948f / (count - 2) * i);
        }
    }
}

// Stand-in for UnityEngine.UI: Text, Image (sprite, color, fillAmount within 0..1), Button
// (interactable, image) and Scrollbar (value within 0..1, onValueChanged). Adding one gives the object a RectTransform.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public sealed class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
    }

    public sealed class Image : Graphic
    {
        public Sprite sprite { get; set; }

        float fill = 1f;

        public float fillAmount
        {
            get { return fill; }
            set { fill = value < 0f ? 0f : value > 1f ? 1f : value; }
        }
    }

    public sealed class Button : Selectable
    {
        /// <summary>The Image on the button's own object.</summary>
        public Image image { get { return GetComponent<Image>(); } }
    }

    public sealed class Scrollbar : Selectable
    {
        float current;

        /// <summary>Raised at once when the value changes, as a scroll view listens to it.</summary>
        public ScrollEvent onValueChanged { get; } = new ScrollEvent();

        public float value
        {
            get { return current; }
            set
            {
                float clamped = value < 0f ? 0f : value > 1f ? 1f : value;
                if (clamped == current) return;
                current = clamped;
                onValueChanged.Invoke(current);
            }
        }

        public sealed class ScrollEvent
        {
            event System.Action<float> listeners;

            public void AddListener(System.Action<float> call) { listeners += call; }

            internal void Invoke(float value) { listeners?.Invoke(value); }
        }
    }
}

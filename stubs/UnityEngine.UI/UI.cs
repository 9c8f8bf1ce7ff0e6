/*
 * Stand-in for Unity's UI (UnityEngine.UI, not Unity): the components the scripts read and write.
 * Nothing is drawn; the host shows texts and sprites as text.
 */
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
    }

    /// <summary>Setting value clamps it to the range and, when it changes, raises onValueChanged, as Unity does.</summary>
    public class Slider : Behaviour
    {
        public float minValue;
        public float maxValue = 1f;
        [SerializeField] float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get { return current; }
            set
            {
                float clamped = Mathf.Clamp(value, minValue, maxValue);
                if (clamped == current) return;
                current = clamped;
                onValueChanged.Invoke(clamped);
            }
        }
    }
}

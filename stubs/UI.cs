// Stand-in for the engine's UI and event-system components.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic { }

    /// The value is kept within minValue..maxValue.
    public class Slider : Behaviour
    {
        float _min, _max = 1, _value;
        public float minValue { get => _min; set { _min = value; this.value = _value; } }
        public float maxValue { get => _max; set { _max = value; this.value = _value; } }
        public float value { get => _value; set => _value = Mathf.Clamp(value, _min, _max); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        void OnEnable() => current = this;

        /// True for a finger that was put down over a button.
        public bool IsPointerOverGameObject(int pointerId) => Engine.fingersOverUI.Contains(pointerId);
    }
}

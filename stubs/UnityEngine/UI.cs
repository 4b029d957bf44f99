// Stand-in for Unity's UI (UGUI) and EventSystems: buttons and toggles with their events, images,
// texts and canvases keep their state; nothing is drawn. UI world units are screen pixels, so
// RectTransformUtility turns a screen point into a rectangle's local point through that mapping.
using UnityEngine.Events;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The camera argument is ignored and true comes back for every point, unlike Unity, which
        /// projects through the camera (null for an overlay canvas) and returns false when the ray
        /// misses the rectangle's plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            Vector3 local = rect.InverseTransformPoint(world);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Image : EventSystems.UIBehaviour
    {
        public float fillAmount { get; set; } = 1f;
    }

    public class Text : EventSystems.UIBehaviour
    {
        public string text { get; set; } = "";
    }

    public class Button : EventSystems.UIBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; private set; } = new ButtonClickedEvent();

        internal override Component CloneComponent()
        {
            var copy = (Button)base.CloneComponent();
            copy.onClick = new ButtonClickedEvent();
            return copy;
        }
    }

    public class Toggle : EventSystems.UIBehaviour
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        bool on = true;

        public ToggleEvent onValueChanged { get; private set; } = new ToggleEvent();

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value)
                    return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }

        internal override Component CloneComponent()
        {
            var copy = (Toggle)base.CloneComponent();
            copy.onValueChanged = new ToggleEvent();
            return copy;
        }
    }
}

// Stand-in for Unity's uGUI (UnityEngine.UI) and its event interfaces (UnityEngine.EventSystems).
// Nothing is drawn and there is no pointer: the widgets keep what is set, Button.onClick is a
// UnityEvent the host can Invoke, and the handler interfaces are plain interfaces.
using UnityEngine.Events;

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    public class Sprite : Object { }

    public class Font : Object { }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = string.Empty;
        public Font font;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        /// <summary>The target graphic, as set in the inspector.</summary>
        public Image image;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1f;
        float m_value;
        /// <summary>Clamped to [minValue, maxValue].</summary>
        public float value { get { return m_value; } set { m_value = System.Math.Clamp(value, minValue, maxValue); } }
    }

    public class Scrollbar : Selectable
    {
        float m_value;
        /// <summary>Clamped to [0, 1].</summary>
        public float value { get { return m_value; } set { m_value = System.Math.Clamp(value, 0f, 1f); } }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public Vector2 delta;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}

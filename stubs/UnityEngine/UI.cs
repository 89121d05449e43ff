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

    public class Text : Graphic
    {
        public string text = string.Empty;
        public Font font;
    }

    public class Image : Graphic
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
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Selectable
    {
        float m_value;
        /// <summary>Clamped to [0, 1], the default range.</summary>
        public float value { get { return m_value; } set { m_value = System.Math.Clamp(value, 0f, 1f); } }
    }

    public class Scrollbar : Selectable
    {
        public float value;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 delta;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

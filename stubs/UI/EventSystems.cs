// Stand-in for the Unity engine: UI pointer events (handlers, PointerEventData, EventTrigger) and the host's pointer dispatcher.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public abstract class UIBehaviour : MonoBehaviour { public virtual bool IsActive() => isActiveAndEnabled; }
    public class EventSystem : UIBehaviour { public static EventSystem current { get; set; } }

    public class BaseEventData { public BaseEventData(EventSystem eventSystem) { } }
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public int pointerId { get; set; } = -1;
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 delta { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public bool dragging { get; set; }
    }

    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerClick(PointerEventData eventData) { }
    }
}

namespace UnityEngine
{
    /// Host side (not called by the game): what the input module does for one pointer (id -1).
    /// Events go, as in Unity, to the nearest object up from go that has an enabled handler, to all its handlers.
    public static class PointerInput
    {
        static PointerEventData cur;

        static GameObject Handler<T>(GameObject go)
        {
            for (var t = go != null ? go.transform : null; t != null; t = t.parent)
                foreach (var c in t.gameObject.GetComponents<T>()) if (Live(c)) return t.gameObject;
            return null;
        }
        static bool Live(object c) => !(c is Behaviour b) || b.isActiveAndEnabled;
        static GameObject Send<T>(GameObject go, Action<T> a)
        {
            var h = Handler<T>(go);
            if (h != null) foreach (var c in h.GetComponents<T>()) if (Live(c)) a(c);
            return h;
        }
        static PointerEventData Data(Vector2 pos)
        {
            var d = cur ?? new PointerEventData(null) { pressPosition = pos, position = pos };
            d.delta = pos - d.position; d.position = pos;
            return d;
        }

        /// Pointer down on go at a screen point.
        public static void Press(GameObject go, Vector2 screenPos)
        {
            var d = cur = new PointerEventData(null) { position = screenPos, pressPosition = screenPos };
            d.pointerPress = Send<IPointerDownHandler>(go, h => h.OnPointerDown(d)) ?? Handler<IPointerClickHandler>(go);
            d.pointerDrag = Handler<IDragHandler>(go);
        }

        /// Moves the pressed pointer from one point to another over go: begin drag (first time) and drag.
        public static void Drag(GameObject go, Vector2 from, Vector2 to)
        {
            var d = Data(from); cur = d;
            if (d.pointerDrag == null) d.pointerDrag = Handler<IDragHandler>(go);
            if (!d.dragging) { d.dragging = true; Send<IBeginDragHandler>(d.pointerDrag ?? go, h => h.OnBeginDrag(d)); }
            Data(to);
            Send<IDragHandler>(d.pointerDrag ?? go, h => h.OnDrag(d));
        }

        /// Drop on go (what a drag released over go sends).
        public static void Drop(GameObject go, Vector2 screenPos)
        {
            var d = Data(screenPos);
            Send<IDropHandler>(go, h => h.OnDrop(d));
        }

        /// Pointer up over go; a click too when the press was on the same object and it was not dragged; ends a drag.
        public static void Release(GameObject go, Vector2 screenPos)
        {
            var d = Data(screenPos); cur = null;
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(d));
            var click = Handler<IPointerClickHandler>(go);
            if (click != null && click == d.pointerPress && !d.dragging) Send<IPointerClickHandler>(click, h => h.OnPointerClick(d));
            if (d.dragging) Send<IEndDragHandler>(d.pointerDrag ?? go, h => h.OnEndDrag(d));
        }
    }
}

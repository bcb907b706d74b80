// Stand-in for the Unity engine's event system (UnityEngine.EventSystems): pointer event data, the
// handler interfaces, and PointerInput, the input entry that sends pointer events to an object the
// way the input module does (handlers on the object, else on its nearest ancestor that has one). With
// no geometry, a graphic stretched over its parent's rect is the one thing that hides what a canvas
// draws before it (earlier in the hierarchy).
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position;
    }

    /// <summary>The input entry for the host and the tests; each call says whether a handler took the event.</summary>
    public static class PointerInput
    {
        /// <summary>Down, up, then click (the click only if the object can still take events).</summary>
        public static bool Click(GameObject go)
        {
            if (!CanTake(go)) return false;
            PointerEventData e = Data(go);
            bool took = Send<IPointerDownHandler>(go, e, (h, d) => h.OnPointerDown(d));
            took |= Send<IPointerUpHandler>(go, e, (h, d) => h.OnPointerUp(d));
            if (CanTake(go)) took |= Send<IPointerClickHandler>(go, e, (h, d) => h.OnPointerClick(d));
            return took;
        }

        public static bool Down(GameObject go) => CanTake(go) && Send<IPointerDownHandler>(go, Data(go), (h, d) => h.OnPointerDown(d));
        /// <summary>Release of an earlier press: sent even if the object has since been blocked, as the input module does.</summary>
        public static bool Up(GameObject go) => go != null && Send<IPointerUpHandler>(go, Data(go), (h, d) => h.OnPointerUp(d));
        public static bool Enter(GameObject go) => CanTake(go) && Send<IPointerEnterHandler>(go, Data(go), (h, d) => h.OnPointerEnter(d));
        public static bool Exit(GameObject go) => CanTake(go) && Send<IPointerExitHandler>(go, Data(go), (h, d) => h.OnPointerExit(d));

        /// <summary>Begin-drag and drag on the source, enter and drop on the target, then end-drag on the source;
        /// nothing when no drag handler is found from the source up.</summary>
        public static bool Drag(GameObject from, GameObject to)
        {
            if (!CanTake(from) || !CanTake(to) || Handlers<IDragHandler>(from) == null) return false;
            PointerEventData e = Data(from);
            Send<IBeginDragHandler>(from, e, (h, d) => h.OnBeginDrag(d));
            e.position = to.transform.position;
            Send<IDragHandler>(from, e, (h, d) => h.OnDrag(d));
            Send<IPointerEnterHandler>(to, e, (h, d) => h.OnPointerEnter(d));
            Send<IDropHandler>(to, e, (h, d) => h.OnDrop(d));
            Send<IEndDragHandler>(from, e, (h, d) => h.OnEndDrag(d));
            return true;
        }

        /// <summary>Active in the hierarchy, under no CanvasGroup that blocks raycasts off, no non-interactable Button/Toggle on it,
        /// and not drawn beneath a stretched graphic that catches taps.</summary>
        public static bool CanTake(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            foreach (Component c in go.components)
                if ((c is Button || c is Toggle) && !((Selectable)c).interactable) return false;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (!Catches(t)) return false;
                for (int i = t.GetSiblingIndex() + 1; t.parent != null && i < t.parent.childCount; i++)
                    if (Covers(t.parent.GetChild(i))) return false;
            }
            return true;
        }

        /// <summary>Whether t, active and stretched over its parent, shows a graphic that catches taps, itself or down a line of stretched children.</summary>
        private static bool Covers(Transform t)
        {
            var r = (RectTransform)t;
            if (!t.gameObject.activeSelf || !r.anchorMin.Equals(Vector2.zero) || !r.anchorMax.Equals(Vector2.one) || !Catches(t)) return false;
            Graphic g = t.GetComponent<Graphic>();
            if (g != null && g.enabled) return true;
            foreach (Transform child in t) if (Covers(child)) return true;
            return false;
        }

        /// <summary>No CanvasGroup on t has blocksRaycasts off.</summary>
        private static bool Catches(Transform t)
        {
            foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                if (g.enabled && !g.blocksRaycasts) return false;
            return true;
        }

        private static PointerEventData Data(GameObject go) => new PointerEventData { position = go.transform.position };

        /// <summary>The active and enabled handlers of the first object, going up from go, that has any; else null.</summary>
        private static List<T> Handlers<T>(GameObject go) where T : class
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                var handlers = new List<T>();
                foreach (Component c in t.gameObject.components)
                    if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) handlers.Add(h);
                if (handlers.Count > 0) return handlers;
            }
            return null;
        }

        /// <summary>Calls the handlers found by Handlers; an exception is logged, as the event system does.</summary>
        private static bool Send<T>(GameObject go, PointerEventData data, Action<T, PointerEventData> call) where T : class
        {
            List<T> handlers = Handlers<T>(go);
            if (handlers == null) return false;
            foreach (T h in handlers)
            {
                try { call(h, data); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return true;
        }
    }
}

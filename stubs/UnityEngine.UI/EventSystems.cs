// Stand-in for UnityEngine.EventSystems (Unity UI package): UIBehaviour, the pointer handler interfaces, event data,
// ExecuteEvents, EventTrigger and EventSystem, whose RaycastAll hits the raycast-target Graphics under the point.
// Pointer events come from the host through PointerInput.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnRectTransformDimensionsChange() { }

        public virtual bool IsActive() => isActiveAndEnabled;
        public bool IsDestroyed() => this == null;
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    /// <summary>
    /// Empty here, unlike Unity's IScrollHandler, which declares OnScroll(PointerEventData).
    /// </summary>
    public interface IScrollHandler : IEventSystemHandler { }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public class BaseEventData
    {
        /// <summary>
        /// The event system is dropped here; Unity's BaseEventData keeps it and offers
        /// selectedObject and Use/used.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 scrollDelta { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public bool dragging { get; set; }
        public Camera pressEventCamera { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<in T>(T handler, BaseEventData eventData);

        // Calls the function on every enabled handler of type T on the object; true if there was one.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            var found = false;
            foreach (var handler in target.GetComponents<T>())
            {
                if (handler is Behaviour b && !b.isActiveAndEnabled) continue;
                found = true;
                try
                {
                    functor(handler, eventData);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return found;
        }

        // Executes on the first object from the root up the parents that handles T; returns it, or null.
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handler = GetEventHandler<T>(root);
            return handler != null && Execute(handler, eventData, functor) ? handler : null;
        }

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root != null ? root.transform : null; t != null; t = t.parent)
                foreach (var handler in t.GetComponents<T>())
                    if (!(handler is Behaviour b) || b.isActiveAndEnabled) return t.gameObject;
            return null;
        }
    }

    public enum EventTriggerType
    {
        PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect,
        Move, InitializePotentialDrag, BeginDrag, EndDrag
    }

    /// <summary>
    /// Only the eight pointer and drag callbacks raise entries here, so Drop, Scroll, Select,
    /// Deselect, Move, UpdateSelected and InitializePotentialDrag entries never fire, unlike
    /// Unity's EventTrigger.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler,
        IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] private List<Entry> m_Delegates = new List<Entry>();

        public List<Entry> triggers { get => m_Delegates; set => m_Delegates = value; }

        private void Raise(EventTriggerType id, BaseEventData eventData)
        {
            foreach (var entry in m_Delegates.ToArray())
                if (entry.eventID == id) entry.callback?.Invoke(eventData);
        }

        public virtual void OnPointerEnter(PointerEventData eventData) => Raise(EventTriggerType.PointerEnter, eventData);
        public virtual void OnPointerExit(PointerEventData eventData) => Raise(EventTriggerType.PointerExit, eventData);
        public virtual void OnPointerDown(PointerEventData eventData) => Raise(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerUp(PointerEventData eventData) => Raise(EventTriggerType.PointerUp, eventData);
        public virtual void OnPointerClick(PointerEventData eventData) => Raise(EventTriggerType.PointerClick, eventData);
        public virtual void OnBeginDrag(PointerEventData eventData) => Raise(EventTriggerType.BeginDrag, eventData);
        public virtual void OnDrag(PointerEventData eventData) => Raise(EventTriggerType.Drag, eventData);
        public virtual void OnEndDrag(PointerEventData eventData) => Raise(EventTriggerType.EndDrag, eventData);
    }

    // The first enabled EventSystem is `current`. RaycastAll finds the raycast-target Graphics of active objects under
    // enabled Canvases whose rect holds the point (CanvasGroups with blocksRaycasts off let it through), topmost first:
    // higher Canvas sortingOrder, then later in the hierarchy (drawn later).
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        public static EventSystem current => s_Systems.Count > 0 ? s_Systems[0] : null;

        private GameObject m_Selected;
        private bool m_Selecting;

        protected override void OnEnable() => s_Systems.Add(this);
        protected override void OnDisable() => s_Systems.Remove(this);

        public GameObject currentSelectedGameObject => m_Selected;

        // Deselects the selected object, then selects the new one (ISelectHandler/IDeselectHandler).
        public void SetSelectedGameObject(GameObject selected)
        {
            // A reentrant call returns silently here; Unity's EventSystem logs an error first.
            if (m_Selecting || selected == m_Selected) return;
            m_Selecting = true;
            try
            {
                var data = new BaseEventData(this);
                ExecuteEvents.Execute<IDeselectHandler>(m_Selected, data, (h, d) => h.OnDeselect(d));
                m_Selected = selected;
                ExecuteEvents.Execute<ISelectHandler>(m_Selected, data, (h, d) => h.OnSelect(d));
            }
            finally
            {
                m_Selecting = false;
            }
        }

        /// <summary>
        /// No raycaster components are used: a Canvas is hit without a GraphicRaycaster, colliders
        /// never, masks and Image alpha thresholds filter nothing, and sorting layers are not
        /// compared, unlike Unity.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var hits = new List<(Graphic graphic, int order, int index)>();
            var index = 0;
            foreach (var root in Lifecycle.AllGameObjects())
                if (root.transform.parent == null) Collect(root.transform, eventData.position, hits, ref index);
            hits.Sort((a, b) => a.order != b.order ? b.order.CompareTo(a.order) : b.index.CompareTo(a.index));
            for (var i = 0; i < hits.Count; i++)
                raycastResults.Add(new RaycastResult { gameObject = hits[i].graphic.gameObject });
        }

        private static void Collect(Transform t, Vector2 point, List<(Graphic, int, int)> hits, ref int index)
        {
            if (!t.gameObject.activeInHierarchy) return;
            var group = t.GetComponent<CanvasGroup>();
            // The whole subtree is skipped, so a child CanvasGroup with ignoreParentGroups is not
            // hit again as in Unity.
            if (group != null && group.enabled && !group.blocksRaycasts) return;
            foreach (var graphic in t.GetComponents<Graphic>())
            {
                if (!graphic.isActiveAndEnabled || !graphic.raycastTarget) continue;
                var canvas = graphic.canvas;
                if (canvas == null || !canvas.isActiveAndEnabled) continue;
                var camera = canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;
                if (RectTransformUtility.RectangleContainsScreenPoint(graphic.rectTransform, point, camera))
                    hits.Add((graphic, canvas.sortingOrder, index));
            }
            index++;
            for (var i = 0; i < t.childCount; i++) Collect(t.GetChild(i), point, hits, ref index);
        }

        // Whether the pointer (the mouse, or the touch with that finger id) is over a raycast-target Graphic.
        public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);

        /// <summary>
        /// An unknown id falls back to the mouse position and the answer is a fresh raycast; Unity
        /// asks its input module whether that pointer's last data entered an object.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            Vector2 position = Input.mousePosition;
            for (var i = 0; i < Input.touchCount; i++)
                if (Input.GetTouch(i).fingerId == pointerId) position = Input.GetTouch(i).position;
            var results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = position }, results);
            return results.Count > 0;
        }
    }
}

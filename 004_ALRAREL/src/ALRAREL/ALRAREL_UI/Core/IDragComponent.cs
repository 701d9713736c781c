/*
 * Interfaces for draggable UI pieces. IDragComponent extends Unity's IDragHandler and lets callers
 * subscribe to drag, begin-drag, end-drag and scroll events, each delivered as PointerEventData,
 * plus a drag delta delivered as a Vector2. The modal interfaces describe moving and resizing a
 * window from pointer-down and drag events.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;


namespace ALRAREL
{
    public interface IDragComponent : IDragHandler
    {
        void AddListenerOnDrag(UnityAction<PointerEventData> action);
        void AddListenerOnBeginDrag(UnityAction<PointerEventData> action);
        void AddListenerOnEndDrag(UnityAction<PointerEventData> action);

        void AddListenerOnScroll(UnityAction<PointerEventData> action);
        void AddListenerOnDeltaDrag(UnityAction<Vector2> action);
    }

    /// <summary>
    /// OnDrag and OnPointerDown are plain methods here, so the event system calls them only if the
    /// implementing class also implements IDragHandler and IPointerDownHandler.
    /// </summary>
    public interface IModalDragComponent
    {
        void OnDrag(PointerEventData eventData);
        void OnPointerDown(PointerEventData eventData);
        
        void CenterOnScreen();
    }
    public interface IModalResizeComponent
    {
        void UpdateSize();
        void OnDrag(PointerEventData eventData);
        void OnPointerDown(PointerEventData eventData);
    }
}

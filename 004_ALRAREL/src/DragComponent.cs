using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace ALRAREL
{
    /// <summary>
    /// Adds drag events to object
    /// </summary>
    public class DragComponent : MonoBehaviour, IDragComponent, IDragHandler, IBeginDragHandler, IEndDragHandler, IScrollHandler
    {
        Events.UnityEventVector2 _deltaDragEvent = new(); // invoked OnDrag
        Events.UnityEventPointerData _dragEvent = new(); // invoked OnDrag
        Events.UnityEventPointerData _beginDragEvent = new(); // invoked OnBeginDrag
        Events.UnityEventPointerData _endDragEvent = new(); // invoked OnEndDrag
        Events.UnityEventPointerData _scrollEvent = new(); // invoked OnScroll
        Vector2 _previousPosition;

        /// <summary>
        /// <inheritdoc cref="EventDispatcher.RegisterOnDrag{T}(Action{PointerEventData})"/>
        /// Function is executed OnDrag.
        /// </summary>
        public void AddListenerOnDrag(UnityAction<PointerEventData> action)
        {
            _dragEvent.AddListener(action);
        }

        /// <summary>
        /// <inheritdoc cref="EventDispatcher.RegisterOnDeltaDrag{T}(Action{Vector2})"/>
        /// Function is executed OnDrag.
        /// </summary>
        public void AddListenerOnDeltaDrag(UnityAction<Vector2> action)
        {
            _deltaDragEvent.AddListener(action);
        }

        /// <summary>
        ///  <inheritdoc cref="EventDispatcher.RegisterOnBeginDrag{T}(Action{PointerEventData})"/>
        /// Function is executed OnBeginDrag.
        /// </summary>
        public void AddListenerOnBeginDrag(UnityAction<PointerEventData> action)
        {
            _beginDragEvent.AddListener(action);
        }

        /// <summary>
        ///  <inheritdoc cref="EventDispatcher.RegisterOnEndDrag{T}(Action{PointerEventData})"/>
        /// Function is executed OnEndDrag.
        /// </summary>
        public void AddListenerOnEndDrag(UnityAction<PointerEventData> action)
        {
            _endDragEvent.AddListener(action);
        }

        /// <summary>
        ///  <inheritdoc cref="EventDispatcher.RegisterOnScroll{T}(Action{PointerEventData})"/>
        /// Function is executed OnScroll.
        /// </summary>
        public void AddListenerOnScroll(UnityAction<PointerEventData> action)
        {
            _scrollEvent.AddListener(action);
        }

        /// <summary>
        /// Called by Unity event system
        /// </summary>
        public void OnBeginDrag(PointerEventData eventData)
        {
            // Begin listeners run before the start position is stored, so they can't affect the
            // first delta.
            _beginDragEvent.Invoke(eventData);

            // store start position
            _previousPosition = eventData.position;
        }

        /// <summary>
        /// Called by Unity event system
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            _dragEvent.Invoke(eventData);

            // calculate delta position and forward it to user actions
            Vector2 currrentPosition = eventData.position;
            // The delta is measured from the previous OnDrag, or from the begin position on the
            // first tick, not from the drag start. For example, positions (100,50) then (104,47)
            // give a delta of (4,-3).
            Vector2 delta = currrentPosition - _previousPosition;
            _deltaDragEvent.Invoke(delta);
            // Without this update every delta would grow from the drag start instead of being per
            // tick.
            _previousPosition = currrentPosition; // update current to prev (for next update tick)
        }

        /// <summary>
        /// Called by Unity event system
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            // _previousPosition is not reset here; the next OnBeginDrag overwrites it before any
            // delta is computed.
            _endDragEvent.Invoke(eventData);
        }

        /// <summary>
        /// Called by Unity event system
        /// </summary>
        public void OnScroll(PointerEventData eventData)
        {
            _scrollEvent.Invoke(eventData);
        }
    }
}

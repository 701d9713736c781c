/*
 * Relays pointer enter and exit callbacks from the Unity event system to two serialized
 * UnityEvents, so listeners can be attached in the inspector or from code.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace ALRAREL {
    public class ALRAREL_HoverComponent : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

        public Events.UnityEventPointerData _onPointerEnter;
        public Events.UnityEventPointerData _onPointerExit;

        /// <summary>
        /// Fills in any event left null, so the handlers can invoke it without checking.
        /// </summary>
        public void Start () {
            if ( _onPointerEnter == null )
                _onPointerEnter = new Events.UnityEventPointerData();
            if ( _onPointerExit == null )
                _onPointerExit = new Events.UnityEventPointerData();
        }

        public void OnPointerEnter ( PointerEventData eventData ) {
            _onPointerEnter.Invoke(eventData);
        }

        public void OnPointerExit ( PointerEventData eventData ) {
            _onPointerExit.Invoke(eventData);
        }
    }
}

/*
 * Switches the shared mouse cursor while the pointer is over this UI element: entering asks the
 * instance found in ALRAREL_MouseCursor._instance at Start for the configured type, and leaving
 * resets it. _insideGUIElement records whether the pointer is inside, so disabling or destroying
 * the element while hovered still resets the cursor. If no instance was registered by Start, the
 * cursor is left untouched.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace ALRAREL
{
    /// <summary>
    /// placed onto GUI elements to show custom cursors when hovering over these elements (without needing to implement these calls manually)
    /// </summary>
    public class ALRAREL_MouseCursorField : MonoBehaviour, I_ALRAREL_MouseCursorField, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField]
        private ALRAREL_MouseCursor.CursorType _cursorType;

        private ALRAREL_MouseCursor _mouseCursor;

        private bool _insideGUIElement;

        void Start()
        {
            _mouseCursor = ALRAREL_MouseCursor._instance;
        }

        /// <summary>
        /// A change while hovered takes effect on the next pointer enter.
        /// </summary>
        public void SetCursorType(ALRAREL_MouseCursor.CursorType type)
        {
            _cursorType = type;
        }

        public ALRAREL_MouseCursor.CursorType GetCursorType()
        {
            return _cursorType;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (_mouseCursor != null)
                _mouseCursor.SetCursor(_cursorType);

            _insideGUIElement = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (_mouseCursor != null)
                _mouseCursor.ResetCursor();

            _insideGUIElement = false;
        }

        void OnDisable()
        {
            if (_mouseCursor != null && _insideGUIElement)
                _mouseCursor.ResetCursor();
        }

        
        void OnDestroy()
        {
            if (_mouseCursor != null && _insideGUIElement)
                _mouseCursor.ResetCursor();
        }
    }
}

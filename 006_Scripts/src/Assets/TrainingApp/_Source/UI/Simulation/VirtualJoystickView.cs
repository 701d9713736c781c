/*
 * On-screen joystick that turns presses and drags over its background image into a unit-length
 * Direction and moves the knob image that far along it. OnAwake takes the first two Image
 * components on this object and its children as background and knob, so their hierarchy order
 * matters. A pointer press reuses OnDrag, and releasing the pointer resets Direction and the knob
 * to zero. OnJoystickDrag stays true from the first mapped press or drag until release.
 */
using Zallabex.TrainingApp.Simulation.Input;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI.Simulation
{
    public class VirtualJoystickView : ViewBase, IDragHandler, IPointerUpHandler, IPointerDownHandler
    {
        [SerializeField] private float knobDragDistance = 50;
        private Image _backgroundImage;
        private Image _knobImage;
        
        public Vector2 Direction { get; private set; }

        public bool OnJoystickDrag { get; private set; }

        protected override void OnAwake()
        {
            Image[] imageList = GetComponentsInChildren<Image>();
            _backgroundImage = imageList[0];
            _knobImage = imageList[1];
            OnJoystickDrag = false;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            Vector2 pos;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(
                _backgroundImage.rectTransform,
                eventData.position,
                eventData.pressEventCamera,
                out pos))
            {
                // A screen point that cannot be mapped into the rectangle's plane leaves Direction
                // and the knob unchanged.
                return;
            }

            // Converts to a fraction of the background size. For example, a 200-wide rect with a
            // point 100 right of the pivot gives x = 0.5.
            pos.x /= _backgroundImage.rectTransform.sizeDelta.x;
            pos.y /= _backgroundImage.rectTransform.sizeDelta.y;

            var pivotOffset = _backgroundImage.rectTransform.pivot;

            // Moves the origin from the pivot to the rect centre. With pivot x = 0, a point at the
            // right edge goes from 1 to 0.5, the same result a centred pivot gives.
            pos.x += (pivotOffset.x - 0.5f);
            pos.y += (pivotOffset.y - 0.5f);

            float k_posX = Mathf.Clamp(pos.x, -1, 1);
            float k_posY = Mathf.Clamp(pos.y, -1, 1);

            // Normalizing puts the knob at the full knobDragDistance whatever the drag length. A
            // point exactly at the centre yields the zero vector.
            Direction = new Vector2(k_posX, k_posY).normalized;

            _knobImage.rectTransform.anchoredPosition = Direction * knobDragDistance;
            OnJoystickDrag = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            Direction = Vector2.zero;
            _knobImage.rectTransform.anchoredPosition = Vector2.zero;
            OnJoystickDrag = false;
        }

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            OnDrag(eventData);
        }
    }
}

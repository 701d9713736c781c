/*
 * Records which side a hand is on and tells listeners whenever the side is set. Its controller and
 * controller manager are looked up below it on every call, inactive children included, so the
 * results are never cached.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ALRAREL
{
    /// <summary>
    /// One hand of the rig: its side, the controller below it and the XRI controller manager switching its interactors.
    /// </summary>
    public class ALRAREL_XR_Hand : ALRAREL_XR_Element, I_ALRAREL_XR_Hand
    {
        public enum Side
        {
            LEFT,
            RIGHT
        }

        [SerializeField] private Side _side;

        private readonly UnityEvent<Side> _sideChangedEvent = new UnityEvent<Side>();

        public Side GetSide()
        {
            return _side;
        }

        public void SetSide(Side side)
        {
            _side = side;
            // Listeners run on every call, even when the side does not change.
            _sideChangedEvent.Invoke(side);
        }

        public I_ALRAREL_XR_Controller GetController()
        {
            return GetComponentInChildren<I_ALRAREL_XR_Controller>(true);
        }

        public ActionBasedControllerManager GetControllerManager()
        {
            // Null when no manager lies below; the teleportation provider guards this with ?.
            return GetComponentInChildren<ActionBasedControllerManager>(true);
        }

        public void AddOnSideChangedListener(UnityAction<Side> action)
        {
            _sideChangedEvent.AddListener(action);
        }

        public void RemoveOnSideChangedListener(UnityAction<Side> action)
        {
            _sideChangedEvent.RemoveListener(action);
        }
    }
}

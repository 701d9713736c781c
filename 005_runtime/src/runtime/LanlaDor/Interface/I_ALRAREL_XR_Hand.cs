/*
 * Contract for a hand element that knows its side, its controller and its
 * ActionBasedControllerManager, and lets callers listen for side changes.
 */
using UnityEngine.Events;

namespace ALRAREL
{
    public interface I_ALRAREL_XR_Hand : I_ALRAREL_XR_Element
    {
        public ALRAREL_XR_Hand.Side GetSide();
        public I_ALRAREL_XR_Controller GetController();
        public void SetSide(ALRAREL_XR_Hand.Side side);
        public ActionBasedControllerManager GetControllerManager();

        public void AddOnSideChangedListener(UnityAction<ALRAREL_XR_Hand.Side> action);
        public void RemoveOnSideChangedListener(UnityAction<ALRAREL_XR_Hand.Side> action);
    }
}

/*
 * Contract for a canvas that blinks, optionally running a callback during the blink, and can be
 * reset.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ALRAREL
{
    public interface I_ALRAREL_XR_BlinkCanvas : I_ALRAREL_XR_Element
    {
        public void Blink(UnityAction actionWhileBlinking = null, float timeInSec = .12f);
        public void SetToDefault();
    }
}

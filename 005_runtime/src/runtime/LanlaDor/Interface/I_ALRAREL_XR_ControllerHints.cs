/*
 * Contract for showing hints for a controller's actions for a set time and reading back that
 * duration.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ALRAREL
{
    public interface I_ALRAREL_XR_ControllerHints : I_ALRAREL_XR_Element
    {
        public void ShowHintsForActions(Transform leftController, List<ALRAREL_XR_ControllerModel_Base.TransformActionPair> leftActions, float timeInSecs);
        public float GetDuration();
    }
}

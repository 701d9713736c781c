/*
 * Declares a namespace-level ControllerType enum with Right and Left values, which
 * I_ALRAREL_XR_ControllerModel_Base.GetControllerType returns.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.XR;
using UnityEngine.XR.Interaction.Toolkit;

namespace ALRAREL
{
    public enum ControllerType
    {
        Right,
        Left
    }
}

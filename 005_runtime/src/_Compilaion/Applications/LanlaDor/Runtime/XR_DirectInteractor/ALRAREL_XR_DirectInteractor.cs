using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;

namespace ALRAREL
{
    /// <summary>
    /// The controller's interactor for touching and grabbing objects directly (its DIRECT controller type).
    /// </summary>
    [RequireComponent(typeof(XRDirectInteractor))]
    public class ALRAREL_XR_DirectInteractor : ALRAREL_XR_BaseInteractor, I_ALRAREL_XR_DirectInteractor
    {
    }
}

/*
 * Contract for a controller model that lists its active transform-action pairs, which is the type
 * ShowHintsForActions takes. It also reports its ControllerType and gives its progress bar
 * controller.
 */
using System.Collections.Generic;

namespace ALRAREL
{
    public interface I_ALRAREL_XR_ControllerModel_Base : I_ALRAREL_XR_Element
    {
        public List<ALRAREL_XR_ControllerModel_Base.TransformActionPair> GetActiveActions();
        public ControllerType GetControllerType();
        public I_ALRAREL_XR_ControllerModel_ProgressBar_Controller GetProgressBarController();
    }
}

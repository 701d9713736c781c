/*
 * Adds no members; it only extends I_ALRAREL_XR_ControllerModel_Base under its own name.
 */
namespace ALRAREL
{
    public interface I_ALRAREL_XR_ControllerModel_WMR_MotionController : I_ALRAREL_XR_ControllerModel_Base
    {
    }
}

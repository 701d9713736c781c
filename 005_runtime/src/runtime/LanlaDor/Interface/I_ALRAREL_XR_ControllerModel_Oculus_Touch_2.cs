/*
 * Adds no members; it only extends I_ALRAREL_XR_ControllerModel_Base under its own name.
 */
namespace ALRAREL
{
    public interface I_ALRAREL_XR_ControllerModel_Oculus_Touch_2 : I_ALRAREL_XR_ControllerModel_Base
    {
    }
}

/*
 * Adds no members; it only extends I_ALRAREL_XR_BaseInteractor under its own name.
 */
namespace ALRAREL
{
    public interface I_ALRAREL_XR_DirectInteractor : I_ALRAREL_XR_BaseInteractor
    {
    }
}

/*
 * Adds no members; it only extends I_ALRAREL_XR_BaseFeedback under its own name.
 */
namespace ALRAREL
{
    public interface I_ALRAREL_XR_TeleportFeedback : I_ALRAREL_XR_BaseFeedback
    {
    }
}

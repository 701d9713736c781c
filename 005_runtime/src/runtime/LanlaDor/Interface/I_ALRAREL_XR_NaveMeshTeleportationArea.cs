/*
 * Adds no members; it only extends I_ALRAREL_XR_Element under its own name.
 */
namespace ALRAREL
{
    public interface I_ALRAREL_XR_NaveMeshTeleportationArea : I_ALRAREL_XR_Element
    {
    }
}

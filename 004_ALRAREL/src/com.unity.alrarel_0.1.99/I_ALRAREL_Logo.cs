/*
 * Marker interface for this element type; adds nothing to I_ALRAREL_Element.
 */
namespace ALRAREL
{
    public interface I_ALRAREL_Logo : I_ALRAREL_Element
    {
    }
}

/*
 * Marker interface: adds no members beyond I_ALRAREL_Element.
 */
namespace ALRAREL
{
    public interface I_ALRAREL_ImageSegment : I_ALRAREL_Element
    {
    }
}

/*
 * Marker interface: an element type with only I_ALRAREL_Element's members.
 */
namespace ALRAREL
{
    public interface I_ALRAREL_Scrollbar : I_ALRAREL_Element
    {
    }
}

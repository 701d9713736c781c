/*
 * Declares a spinner contract whose only member of its own sets the size.
 */
namespace ALRAREL
{
    public interface I_ALRAREL_Spinner : I_ALRAREL_Element
    {
        void SetSize(ALRAREL_Spinner.Size size);
    }
}

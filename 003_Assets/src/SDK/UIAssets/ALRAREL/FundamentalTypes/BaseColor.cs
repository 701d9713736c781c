/*
 * Names the five base colours, Base0 to Base4.
 */
namespace Zallabex.ALRAREL
{
    public enum BaseColor
    {
        Base0,
        Base1,
        Base2,
        Base3,
        Base4,
    }
}

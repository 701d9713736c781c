/*
 * Declares a contract for items that can be selected from code.
 */
namespace Zallabex.ALRAREL.Components
{
    public interface ISelectableItem
    {
        void Select();
    }
}

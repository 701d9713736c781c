/*
 * Menu contract with an activated flag that can be set and read.
 */
namespace ALRAREL
{
    public interface I_ALRAREL_XR_HomeView : I_ALRAREL_XR_BaseMenu
    {
        public void SetActivated(bool active);
        public bool IsActivated();
    }
}

/*
 * Names the hotspot kinds: information, forward navigation and backward navigation.
 */
namespace Zallabex.ALRAREL
{
    public enum HotspotType
    {
        Information,
        ForwardNavigation,
        BackwardNavigation
    }
}

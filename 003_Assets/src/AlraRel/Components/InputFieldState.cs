/*
 * Names the two states an input field can be in: idle or focused.
 */
namespace Zallabex.ALRAREL.Components
{
    public enum InputFieldState
    {
        Idle,
        Focused
    }
}

namespace Zallabex.ALRAREL
{
    /// <summary>
    /// Automatic and Persistent differ from the fixed Short and Long.
    /// </summary>
    public enum NotificationDuration
    {
        Automatic, //override defined by duration
        Short,
        Long,
        Persistent //never hides, requires user interaction as defined by notification type
    }
}

namespace Zallabex.ALRAREL
{
    public enum NotificationType
    {
        /// <summary>
        /// Listed first, so it is the default value of an unset field.
        /// </summary>
        None,
        /// <summary> Confirms to the user that they have finished e.g. an action, operation or configuration without
        /// issues. </summary>
        Confirmation,
        /// <summary> Informs users that they need to pay attention and take necessary actions, for instance, before
        /// proceeding. </summary>
        Alert,
        /// <summary> Notifies the user that one of their actions, operations or configurations ran into problems due to
        /// incompleteness, incorrectness or inconsistencies. The user can then decide if and how to solve these
        /// problems. </summary>
        Error
    }
}

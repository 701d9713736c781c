namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides a list of supported table types.
    /// </summary>
    public enum CurrentTableType
    {
        /// <summary>
        /// The current table type is the default table.
        /// </summary>
        Siemens = 0,

        /// <summary>
        /// The current table type is Magnus.
        /// </summary>
        Magnus = 1
    }
}

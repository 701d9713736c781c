namespace Zallabex.TrainingApp.Domain.Equipment
{
    /// <summary>
    /// Presents the possible types of <see cref="TranslationAxis"/>.
    /// </summary>
    public enum AxisType
    {
        /// <summary>
        /// A linear axis, e.g. from 0 to 647.
        /// </summary>
        Linear = 0,

        /// <summary>
        /// A inifite loop axis, e.g. 0 - -90 - 90 - 180.
        /// </summary>
        Looped = 1
    }
}

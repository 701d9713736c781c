using System;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Signals the current application section, whenever the latter
    /// made a transition.
    /// </summary>
    public interface ICurrentAppSectionProvider
    {
        /// <summary>
        /// Signals a transition, providing the target section.
        /// </summary>
        event Action<AppSection> SectionChanged;

        /// <summary>
        /// Gets the current section.
        /// </summary>
        AppSection CurrentSection { get; }
    }
}

/*
 * Holds the currently selected app section and raises SectionChanged after updating it, so
 * handlers read the new value; the event fires on every selection, including reselecting the same
 * section.
 */
using System;
using JetBrains.Annotations;
using Zenject;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <inheritdoc cref="ICurrentAppSectionProvider" />
    [UsedImplicitly]
    public sealed class CurrentAppSectionService : ICurrentAppSectionProvider, ICurrentAppSectionSelector
    {
        public event Action<AppSection> SectionChanged;

        /// <inheritdoc />
        public AppSection CurrentSection { get; private set; }

        /// <inheritdoc />
        public void SelectSection(AppSection section)
        {
            CurrentSection = section;
            SectionChanged?.Invoke(section);
        }
    }
}

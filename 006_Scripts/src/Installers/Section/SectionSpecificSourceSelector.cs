/*
 * Picks one of three injected implementations of T, tagged Equipment, Workflow and SitePlanner,
 * according to the current app section, and swaps it whenever the section provider raises
 * SectionChanged. The decorators that hold a selector read CurrentSource on each call, so they
 * follow the switch without being rebound.
 */
using System;
using Zallabex.TrainingApp.Domain.Workflows;
using Zenject;
using JetBrains.Annotations;


namespace Zallabex.TrainingApp
{
    /// <summary>
    /// Determines the source (repository) to use in the global context.
    /// This construct is used to switch between different data sources that share the same domain,
    /// e.g. an equipment catalogue vs. a site installed within a donor context.
    /// </summary>
    public sealed class SectionSpecificSourceSelector<T>
    {
        /// <summary>
        /// Set from the provider's current section at construction and replaced on every section
        /// change event.
        /// </summary>
        [NotNull]
        internal T CurrentSource { get; private set; }
        
        [NotNull]
        private readonly T _equipmentSource;
        [NotNull]
        private readonly T _workflowSource;
        [NotNull]
        private readonly T _sitePlannerSource;

        public SectionSpecificSourceSelector
        (
            [Inject(Id = "Equipment")]
            [NotNull] T equipmentSource,
            [Inject(Id = "Workflow")]
            [NotNull] T workflowSource,
            [Inject(Id = "SitePlanner")]
            [NotNull] T sitePlannerSource,
            [NotNull] ICurrentAppSectionProvider sectionProvider
        )
        {
            if (equipmentSource == null)
            {
                throw new ArgumentNullException(nameof(equipmentSource));
            }

            if (workflowSource == null)
            {
                throw new ArgumentNullException(nameof(workflowSource));
            }

            if (sitePlannerSource == null)
            {
                throw new ArgumentNullException(nameof(sitePlannerSource));
            }

            if (sectionProvider == null)
            {
                throw new ArgumentNullException(nameof(sectionProvider));
            }

            _equipmentSource = equipmentSource;
            _workflowSource = workflowSource;
            _sitePlannerSource = sitePlannerSource;

            // Because the handler is subscribed before the initial lookup, a change raised while
            // the constructor runs still goes through HandleSectionChange.
            sectionProvider.SectionChanged += HandleSectionChange;
            CurrentSource = GetSourceFor(sectionProvider.CurrentSection);
        }

        [NotNull]
        private T GetSourceFor(AppSection section)
        {
            // Example: Other, Dashboard, SampleSiteSelection and Equipment all resolve to the
            // equipment source, so only WorkflowGuides and SitePlanner switch away from it. Any
            // other value throws ArgumentOutOfRangeException, and when that happens inside the
            // event handler, CurrentSource keeps its previous value.
            switch (section)
            {
                case AppSection.Other:
                case AppSection.Dashboard:
                case AppSection.SampleSiteSelection:
                case AppSection.Equipment:
                    return _equipmentSource;
                case AppSection.WorkflowGuides:
                    return _workflowSource;
                case AppSection.SitePlanner:
                    return _sitePlannerSource;
                default:
                    throw new ArgumentOutOfRangeException(nameof(section), section, null);
            }
        }

        private void HandleSectionChange(AppSection section) => CurrentSource = GetSourceFor(section);
    }
}

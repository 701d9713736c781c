/*
 * Runs the signed-in part of the app as a nested state machine over five sections: dashboard,
 * products, workflows, site planner and technician training. Entering the machine leads to the
 * dashboard. From each section a transition leads to every other section, guarded by a selection
 * flag on the section being left, so the section states drive navigation by raising their own
 * flags. Every entry into this machine asks the legal pages to reload.
 */
using System;
using FrankenBit.Utilities;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Zallabex.TrainingApp
{
    /// <summary>
    /// A state that represents a session that is authenticated.
    /// </summary>
    /// <seealso cref="MachineStateBase" />
    internal sealed class AuthenticatedMainState : MachineStateBase
    {
        /// <summary>
        /// Read only in OnEnter.
        /// </summary>
        [NotNull]
        private readonly ILegalPagesReloadTrigger _pagesReload;

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthenticatedMainState"/> class.
        /// </summary>
        /// <param name="dashboard">The dashboard state.</param>
        /// <param name="productSection">The product selection state.</param>
        /// <param name="workflowSection">The workflow section state.</param>
        /// <param name="sitePlannerSection">The site planner section state.</param>
        /// <param name="technicianTrainingSection">The technician training section state.</param>
        /// <param name="switchToProducts">The switch to products state.</param>
        /// <param name="switchToWorkflows">The switch to workflow state.</param>
        /// <param name="switchToSitePlanner">The switch to site planner state.</param>
        /// <param name="pagesReload">The pages reload trigger.</param>
        /// <exception cref="ArgumentNullException">Any of the parameters is <c>null</c>.</exception>
        internal AuthenticatedMainState(
            [NotNull] DashboardState dashboard,
            [NotNull] ProductSectionState productSection,
            [NotNull] WorkflowSectionState workflowSection,
            [NotNull] SitePlannerSectionState sitePlannerSection,
            [NotNull] TechnicianTrainingSectionState technicianTrainingSection,
            [NotNull] SectionSwitchState switchToProducts,
            [NotNull] SectionSwitchState switchToWorkflows,
            [NotNull] SectionSwitchState switchToSitePlanner,
            [NotNull] ILegalPagesReloadTrigger pagesReload)
        {
#pragma warning disable 472
            // Every argument is checked before any transition is registered, so a null argument
            // throws before a partial machine is built.
            if (dashboard == null)
            {
                throw new ArgumentNullException(nameof(dashboard));
            }

            if (productSection == null)
            {
                throw new ArgumentNullException(nameof(productSection));
            }

            if (workflowSection == null)
            {
                throw new ArgumentNullException(nameof(workflowSection));
            }

            if (sitePlannerSection == null)
            {
                throw new ArgumentNullException(nameof(sitePlannerSection));
            }

#pragma warning restore 472
            if (switchToProducts == null)
            {
                throw new ArgumentNullException(nameof(switchToProducts));
            }

            if (switchToWorkflows == null)
            {
                throw new ArgumentNullException(nameof(switchToWorkflows));
            }

            if (switchToSitePlanner == null)
            {
                throw new ArgumentNullException(nameof(switchToSitePlanner));
            }

            if (technicianTrainingSection == null)
            {
                throw new ArgumentNullException(nameof(technicianTrainingSection));
            }

            _pagesReload = pagesReload ?? throw new ArgumentNullException(nameof(pagesReload));
            // The default entry always leads to the dashboard.
            AddTransition(DefaultState.Enter, dashboard);
            // The dashboard's exits depend on which flag it has set. For example, a products press
            // sets DashboardState.ProductsSelected, and the next evaluation moves to
            // productSection. DashboardState clears its flags on entry, so coming back home does
            // not bounce straight out again.
            AddTransition(dashboard, productSection).When(s => s.ProductsSelected);
            AddTransition(dashboard, workflowSection).When(s => s.WorkflowsSelected);
            AddTransition(dashboard, sitePlannerSection).When(s => s.SitePlannerSelected);
            AddTransition(dashboard, technicianTrainingSection).When(s => s.TechnicianTrainingSelected);
            // The product section's exits, including HomeSelected, which returns to the dashboard.
            AddTransition(productSection, dashboard).When(p => p.HomeSelected);
            AddTransition(productSection, workflowSection).When(p => p.WorkflowsSelected);
            AddTransition(productSection, sitePlannerSection).When(p => p.SitePlannerSelected);
            AddTransition(productSection, technicianTrainingSection).When(p => p.TechnicianTrainingSelected);
            // The workflow section's exits follow the same pattern: home, or across to one of the
            // other three sections.
            AddTransition(workflowSection, dashboard).When(w => w.HomeSelected);
            AddTransition(workflowSection, productSection).When(w => w.ProductsSelected);
            AddTransition(workflowSection, sitePlannerSection).When(w => w.SitePlannerSelected);
            AddTransition(workflowSection, technicianTrainingSection).When(w => w.TechnicianTrainingSelected);
            // The site planner section's exits lead back to the dashboard or across to the other
            // three sections.
            AddTransition(sitePlannerSection, dashboard).When(s => s.HomeSelected);
            AddTransition(sitePlannerSection, workflowSection).When(s => s.WorkflowsSelected);
            AddTransition(sitePlannerSection, productSection).When(s => s.ProductsSelected);
            AddTransition(sitePlannerSection, technicianTrainingSection).When(s => s.TechnicianTrainingSelected);
            // The technician training section's exits; its transition to the site planner reads
            // the member SiteplannerSelected.
            AddTransition(technicianTrainingSection, dashboard).When(s => s.HomeSelected);
            AddTransition(technicianTrainingSection, workflowSection).When(s => s.WorkflowsSelected);
            AddTransition(technicianTrainingSection, productSection).When(s => s.ProductsSelected);
            AddTransition(technicianTrainingSection, sitePlannerSection).When(s => s.SiteplannerSelected);
        }

        /// <summary>
        /// Runs on every entry, so the legal pages reload each time the authenticated part of the
        /// app is entered.
        /// </summary>
        protected override void OnEnter()
        {
            _pagesReload.TriggerReload();
        }

        /// <summary>
        /// Left empty: the reload started in OnEnter has nothing to undo.
        /// </summary>
        protected override void OnExit()
        {
        }
    }
}

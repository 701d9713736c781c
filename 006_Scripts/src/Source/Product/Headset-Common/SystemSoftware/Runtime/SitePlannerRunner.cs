/*
 * Drives the site planner scene through a state machine updated every frame: context selection, a
 * business category step for sample sites, site selection and the opened site. Back navigation
 * sets a flag that the backward transitions read. Transitions given Step clear the flag and show
 * the secondary navigation. On destroy the runner unsubscribes, marks itself as destroying and
 * runs one last update, so the Any-to-Exit transition exits the current state.
 */
namespace Zallabex.TrainingApp
{
    using Data;
    using Domain;
    using Domain.SitePlanner;
    using FrankenBit.Utilities;
    using JetBrains.Annotations;
    using UI;
    using UI.SitePlanner;
    using UnityEngine;
    using Zenject;

    /// <summary>
    /// Runs the SitePlanner scene: the context (customer area, sample sites, latest products, showcase sites), the
    /// business category of sample sites, the site list, then the opened site. Back navigation leads a step back;
    /// leaving the scene closes an opened site.
    /// </summary>
    internal sealed class SitePlannerRunner
        : MonoBehaviour
    {
        private readonly StateMachine _machine = new StateMachine();
        private IBackNavigationNotificationService _backNavigation;
        private bool _back;
        private bool _destroying;

        [Inject]
        private void Construct(
            [NotNull] SitePlannerContextSelectionState context,
            [NotNull] SiteplannerBusinessCategorySelectionState category,
            [NotNull] EntitySelectionState<InstallableSite> selection,
            [NotNull] SiteSelectedState selected,
            [NotNull] SecondaryNavigationPresenter navigation,
            [NotNull] IBackNavigationNotificationService backNavigation)
        {
            _backNavigation = backNavigation;
            _backNavigation.NavigatingBack += HandleBack;
            bool SampleSites() => context.CurrentSitePlannerContext == SitePlannerContext.SampleSites;
            // The type parameters let this serve as the OnTransition callback for any pair of
            // states; it ignores both states, resets the back flag and shows the navigation.
            void Step<TSource, TTarget>(TSource source, TTarget target)
            {
                _back = false;
                navigation.Show();
            }

            _machine.AddTransition(DefaultState.Enter, context);
            // Only a completed context with sample sites chosen leads to the category step.
            _machine.AddTransition(context, category).When(s => s.Completed && SampleSites()).OnTransition(Step);
            _machine.AddTransition(context, selection).OnTransition(Step);
            _machine.AddTransition(category, selection).OnTransition(Step);
            _machine.AddTransition(category, context).When(_ => _back);
            _machine.AddTransition(selection, selected);
            _machine.AddTransition(selection, category).When(_ => _back && SampleSites()).OnTransition(Step);
            _machine.AddTransition(selection, context).When(_ => _back);
            _machine.AddTransition(selected, selection).When(s => s.NavigateBack).OnTransition(Step);
            _machine.AddTransition(DefaultState.Any, DefaultState.Exit).When(_ => _destroying);
        }

        private void HandleBack()
        {
            _back = true;
        }

        private void Update()
        {
            _machine.Update(Time.deltaTime);
        }

        private void OnDestroy()
        {
            _backNavigation.NavigatingBack -= HandleBack;
            _destroying = true;
            // A zero-delta update right away lets the Any-to-Exit transition fire before the
            // object is gone.
            _machine.Update(0f);
        }
    }
}

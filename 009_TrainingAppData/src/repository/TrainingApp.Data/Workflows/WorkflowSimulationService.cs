/*
 * Loads the workflow's simulation scene when the current phase has steps whose sub-steps carry a
 * WorkflowSimulationAsset, then passes the phase to the sub-step service and raises
 * SimulationLoaded. The constructor subscribes to the workflow and phase providers and replays
 * their current values. A phase change queries that phase's steps, counts the ones needing
 * simulation, and hands the count to LoadSimulationIfRequired. That method either starts an
 * addressable scene load, finished by SimulationSceneLoaded, or notifies right away. Clearing the
 * phase, or having no simulation scene, unloads any loaded scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;

namespace Zallabex.TrainingApp.Data.Workflows
{
    public sealed class WorkflowSimulationService : IDisposable
    {
        #region Events

        public event Action SimulationLoaded;

        #endregion Events

        #region Private fields

        [NotNull] private readonly ISubRepository<WorkflowPhase, WorkflowStep> _stepRepository;

        [NotNull] private readonly IAddressableSceneLoader _sceneLoader;

        [NotNull] private readonly IWorkflowSubStepService _workflowSubStepService;

        private Scene _loadedScene;

        [CanBeNull] private IDisposable _checkSubscription;

        [CanBeNull] private IDisposable _loadSubscription;

        [CanBeNull] private string _simulationScene;

        [CanBeNull] private WorkflowPhase _currentPhase;

        /// <summary>
        /// Set when a load is started, not when it completes, so together with
        /// _loadedScene.isLoaded it tells a pending load from a finished one.
        /// </summary>
        private bool _isSimulationSceneLoaded;

        #endregion Private fields

        #region Construction and destruction

        public WorkflowSimulationService(
            [NotNull] IWorkflowSubStepService workflowSubStepService,
            [NotNull] ICurrentEntityProvider<InstallableWorkflow> workflowProvider,
            [NotNull] ICurrentEntityProvider<WorkflowPhase> phaseProvider,
            [NotNull] ISubRepository<WorkflowPhase, WorkflowStep> stepRepository,
            [NotNull] IAddressableSceneLoader sceneLoader
        )
        {
            if (workflowProvider is null)
            {
                throw new ArgumentNullException(nameof(workflowProvider));
            }
            if (phaseProvider is null)
            {
                throw new ArgumentNullException(nameof(phaseProvider));
            }

            _stepRepository = stepRepository;
            _sceneLoader = sceneLoader;
            _workflowSubStepService = workflowSubStepService;

            workflowProvider.Changed += HandleWorkflowChange;
            // The workflow is handled before the phase because HandlePhaseChange returns early
            // while _simulationScene is still null.
            HandleWorkflowChange(workflowProvider.Current);

            phaseProvider.Changed += HandlePhaseChange;
            HandlePhaseChange(phaseProvider.Current);
        }

        public void Dispose()
        {
            _checkSubscription?.Dispose();
            _loadSubscription?.Dispose();
        }

        #endregion Construction and destruction

        #region Private methods

        private static int Count([NotNull] IReadOnlyCollection<WorkflowStep> steps)
        {
            return steps.Count;
        }

        private static bool RequiresSimulation([NotNull] WorkflowStep step)
        {
            return step.SubSteps.Any(s => s.Assets.OfType<WorkflowSimulationAsset>().Any());
        }

        private void HandlePhaseChange([CanBeNull] WorkflowPhase phase)
        {
            // The previous query is disposed first, so a result for an older phase cannot arrive
            // after the new phase is set.
            _checkSubscription?.Dispose();
            _checkSubscription = null;
            _currentPhase = phase;
            if (phase is null || _simulationScene is null)
            {
                if (_loadedScene.isLoaded)
                {
                    SceneManager.UnloadSceneAsync(_loadedScene);
                    _loadedScene = default;
                    _isSimulationSceneLoaded = false;
                }

                return;
            }

            // The matching steps are collected into an array and mapped to its length. For
            // example, 3 steps of which 1 has a simulation asset gives a count of 1.
            _checkSubscription = _stepRepository.GetAll(phase)
                .Where(RequiresSimulation)
                .ToArray()
                .Select(Count)
                .Subscribe(LoadSimulationIfRequired);
        }

        private void HandleWorkflowChange([CanBeNull] InstallableWorkflow workflow)
        {
            _simulationScene = workflow?.SimulationScene;
        }

        private void LoadSimulationIfRequired(int stepCount)
        {
            var hasSimulation = stepCount > 0;
            var negationKeyword = stepCount > 0 ? string.Empty : "not ";
            Debug.Log($"Simulation is {negationKeyword}required.");

            // A load is pending while the flag is set but the scene is not yet loaded. Its
            // subscription is kept so the in-flight load can still complete.
            var isLoadPending = _isSimulationSceneLoaded && !_loadedScene.isLoaded;
            if (!isLoadPending)
            {
                _loadSubscription?.Dispose();
                _loadSubscription = null;
            }
            // Once the flag is set, later phases reuse the scene instead of loading it again, and
            // take the else branch.
            if (hasSimulation && _simulationScene is not null && !_isSimulationSceneLoaded)
            {
                _loadSubscription = _sceneLoader.LoadScene(_simulationScene)
                    .Subscribe(SimulationSceneLoaded);
                _isSimulationSceneLoaded = true;
            }
            else
            {
                _workflowSubStepService.HandlePhaseChange(_currentPhase);
                // Observable.Start runs an empty action whose result is observed on the main
                // thread, so SimulationLoaded is raised there rather than inside this call.
                Observable.Start(() => { })
                    .ObserveOnMainThread()
                    .Subscribe(_ => SimulationLoaded?.Invoke());
            }
        }

        private void SimulationSceneLoaded(Scene scene)
        {
            _loadedScene = scene;
            // The loaded scene becomes the active scene before the sub-step service and listeners
            // are notified.
            SceneManager.SetActiveScene(_loadedScene);

            _workflowSubStepService.HandlePhaseChange(_currentPhase);
            SimulationLoaded?.Invoke();
        }

        #endregion Private methods
    }
}

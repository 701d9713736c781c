/*
 * Unity component behind the workflow introduction screen. It gets its presenter by injection,
 * wires the back and info buttons to the InfoRequested and BackNavigationRequested events in
 * Awake, then starts the presenter, which fills this view through IWorkflowIntroductionView.
 * Destroying the object disposes the presenter.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Zallabex.TrainingApp.Domain.Workflows;
using Zallabex.TrainingApp.UI.Components;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Math = System.Math;

namespace Zallabex.TrainingApp.UI.Workflows
{
    /// <summary>
    /// A view for <see cref="InstallableWorkflow"/> instances.
    /// </summary>
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public sealed class WorkflowIntroductionView : ContentBox, IDisposable, IWorkflowIntroductionView
    {
        [Inject]
        WorkflowIntroductionPresenter _presenter = null!;

        [ChildGameObjectsOnly]
        [Required]
        [SerializeField]
        [Tooltip("A button used to display the guide information overlay.")]
        Button _infoButton;

        [SerializeField]
        Button _backButton = null!;

        [SerializeField]
        Text _estimatedDuration;

        public event Action? InfoRequested;

        public event Action? BackNavigationRequested;

        public void Dispose()
        {
            _presenter.Dispose();
        }

        public void SetEstimatedDuration(TimeSpan time)
        {
            // Rounds total minutes with Math.Round's default midpoint-to-even rule: 7 min 40 s is
            // 7.67 and shows "8 min", while exactly 2.5 minutes shows "2 min".
            _estimatedDuration.text = $"{Math.Round(time.TotalMinutes)} min";
        }

        void Awake()
        {
            _backButton.onClick.AddListener(HandleBack);
            _infoButton.onClick.AddListener(HandleInfo);
            _presenter.Initialize();
        }

        void HandleInfo()
        {
            InfoRequested?.Invoke();
        }

        void HandleBack()
        {
            BackNavigationRequested?.Invoke();
        }

        void OnDestroy()
        {
            // Disposing detaches the presenter from the service, so it stops writing to this
            // destroyed view.
            Dispose();
        }
    }
}

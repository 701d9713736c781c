/*
 * Unity view that shows a workflow step's video asset. Injection creates its presenter, and
 * Display hands that presenter the step's single video asset. ShowVideo, part of the view
 * interface, fits the screen to the slice's aspect ratio and activates the view.
 */
namespace Zallabex.TrainingApp.UI.Workflows
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using JetBrains.Annotations;
    using Sirenix.OdinInspector;
    using UnityEngine;
    using UnityEngine.UI;
    using Zallabex.TrainingApp.Domain.Workflows;
    using Zenject;

    /// <summary>
    /// Displays the slice of a <see cref="WorkflowVideoAsset"/>'s video with its hotspots.
    /// </summary>
    public sealed class WorkflowVideoAssetView : WorkflowAssetViewBase, IWorkflowVideoAssetView, IWorkflowLayoutSlot, IDisposable
    {
        [SerializeField]
        [ChildGameObjectsOnly]
        [Required]
        [Tooltip("The screen the video plays on, kept at the video's aspect ratio.")]
        private AspectRatioFitter _screen;

        private WorkflowVideoAssetPresenter _presenter;

        [Inject]
        public void Initialize([NotNull] WorkflowVideoAssetPresenterFactory factory)
        {
            // The factory receives this view, so the presenter is tied to it. Initialize must run
            // through injection before Display or Dispose, both of which use _presenter.
            _presenter = factory.Create(this);
        }

        public void Display(IEnumerable<WorkflowAssetBase> assets)
        {
            // SingleOrDefault passes null when no video asset is present and throws when there are
            // two or more.
            _presenter.Display(assets.OfType<WorkflowVideoAsset>().SingleOrDefault());
        }

        public void ShowVideo(IVideoClipSlice slice)
        {
            _screen.aspectRatio = slice.AspectRatio;
            gameObject.SetActive(true);
        }

        public void Dispose()
        {
            _presenter.Dispose();
        }

        private void OnDestroy()
        {
            // Destroying the GameObject disposes the presenter.
            Dispose();
        }
    }
}

/*
 * Unity view showing a workflow step's image asset. Injection creates the presenter, and Display
 * passes it the single image asset. ShowImage sets and reveals the texture, FadeImage sets its
 * opacity, and clicks on the view raise InteractedWithBackground.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace Zallabex.TrainingApp.UI.Workflows
{
    //==================================================================================================================
    /// <summary>
    /// Displays a <see cref="WorkflowImageAsset"/> with its hotspots; a tap beside the hotspots touches the background.
    /// </summary>
    public sealed class WorkflowImageAssetView : WorkflowAssetViewBase, IWorkflowImageAssetView, IWorkflowLayoutSlot,
        IPointerClickHandler, IDisposable
    {
        #region Inspector Fields

        [SerializeField]
        [ChildGameObjectsOnly]
        [Required]
        [Tooltip("The image component used to display the asset's image.")]
        private RawImage _image;

        #endregion

        private WorkflowImageAssetPresenter _presenter;

        public event Action InteractedWithBackground;

        [Inject]
        public void Initialize([NotNull] WorkflowImageAssetPresenterFactory factory)
        {
            _presenter = factory.Create(this);
        }

        public void Display(IEnumerable<WorkflowAssetBase> assets)
        {
            // A missing image asset reaches the presenter as null; more than one makes
            // SingleOrDefault throw.
            _presenter.Display(assets.OfType<WorkflowImageAsset>().SingleOrDefault());
        }

        public void ShowImage(Texture2D image)
        {
            _image.texture = image;
            gameObject.SetActive(true);
        }

        public void FadeImage(float value)
        {
            // Only alpha changes, e.g. 0.5 shows the image at half opacity. White keeps the
            // texture's own colours.
            _image.color = new Color(1f, 1f, 1f, value);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            InteractedWithBackground?.Invoke();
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

/*
 * Image asset view that shows a non-null texture, fades it by a float value, raises
 * InteractedWithBackground, and inherits hotspot placement.
 */
using Zallabex.TrainingApp.Domain.Workflows;

using JetBrains.Annotations;

using UnityEngine;

namespace Zallabex.TrainingApp.UI.Workflows
{
    internal interface IWorkflowImageAssetView : IWorkflowAssetView
    {
        #region Events

        event System.Action InteractedWithBackground;

        #endregion


        #region Methods

        void ShowImage([NotNull] Texture2D image);
        void FadeImage(float value);

        #endregion


    }
}

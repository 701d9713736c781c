/*
 * Video asset view that shows a non-null IVideoClipSlice and inherits hotspot placement.
 */
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
    internal interface IWorkflowVideoAssetView : IWorkflowAssetView
    {
        #region Public Methods

        void ShowVideo([NotNull] IVideoClipSlice slice);

        #endregion
    }
}

/*
 * Shows a single non-null sprite that is passed in through SetImage.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    public interface IWorkflowImageBlockView
    {
        void SetImage([NotNull] Sprite image);
    }
}

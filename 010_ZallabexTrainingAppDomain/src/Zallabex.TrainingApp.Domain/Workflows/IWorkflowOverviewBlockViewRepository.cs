/*
 * Creates author, image and text block views under a given parent Transform, which
 * IWorkflowOverviewBlock.BuildView receives together with this repository.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    public interface IWorkflowOverviewBlockViewRepository
    {
        [NotNull]
        IWorkflowAuthorsBlockView GetAuthorsView([NotNull] Transform container);
        [NotNull]
        IWorkflowImageBlockView GetImageView([NotNull] Transform container);
        [NotNull]
        IWorkflowTextBlockView GetTextView([NotNull] Transform container);
    }
}

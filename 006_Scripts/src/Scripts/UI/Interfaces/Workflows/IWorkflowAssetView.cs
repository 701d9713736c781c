/*
 * Workflow asset view that places hotspots taken from pools. Frames get a position, size, optional
 * action, optional label and a hidden flag, while icons get a position, rotation and glyph.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public interface IWorkflowAssetView
    {
        #region Public Methods

        void Hide();

        /// <summary>
        /// Returns nothing, so the caller cannot reach the placed frame later, whereas
        /// DisplayHotspotIcon returns its icon.
        /// </summary>
        void DisplayHotspotFrame(
          [NotNull] IWorkflowHotspotPool<IWorkflowHotspotFrame> pool,
          Vector2 position,
          Vector2 size,
          [CanBeNull] Action action,
          [CanBeNull] Domain.Workflows.WorkflowHotspotLabel label,
          bool hidden);

        /// <summary>
        /// The pool type is covariant, so a pool of a more specific icon type can be passed here.
        /// </summary>
        [NotNull]
        IWorkflowHotspotIcon DisplayHotspotIcon(
          [NotNull] IWorkflowHotspotPool<IWorkflowHotspotIcon> pool,
          Vector2 position,
          float rotation,
          [NotNull] Sprite glyph);

        #endregion
    }
}

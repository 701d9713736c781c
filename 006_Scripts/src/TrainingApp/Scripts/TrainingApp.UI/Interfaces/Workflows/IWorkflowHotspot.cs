/*
 * Hotspots placed over workflow assets. Every hotspot takes a position, a touch action and a label
 * and can be hidden. Frames add dimensions, and icons add rotation, a sprite and a hold action.
 */
using System;

using Zallabex.TrainingApp.Domain.Workflows;

using JetBrains.Annotations;

using UnityEngine;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public interface IWorkflowHotspot
    {
        #region Public Methods

        void SetPosition(Vector2 position);

        /// <summary>
        /// The touch action has no null annotation, while the icon's hold action may be null.
        /// </summary>
        void SetTouchInteraction(Action action);
        void SetLabel(WorkflowHotspotLabel label);
        /// <summary>
        /// DestroyLabel is separate from Hide, so hiding a hotspot and removing its label are two
        /// calls.
        /// </summary>
        void DestroyLabel();

        void Hide();


        #endregion


    }

    public interface IWorkflowHotspotFrame : IWorkflowHotspot
    {
        #region Public Methods

        /// <summary>
        /// Also takes a position, so a frame is moved and resized in one call.
        /// </summary>
        void SetDimensions(Vector2 position, Vector2 size);

        #endregion
    }

    public interface IWorkflowHotspotIcon : IWorkflowHotspot
    {
        #region Public Methods

        void SetRotation(float rotation);

        void SetSprite([NotNull] Sprite glyph);

        /// <summary>
        /// Null is allowed for the hold action.
        /// </summary>
        void SetHoldInteraction([CanBeNull] Action action);

        #endregion


    }
}

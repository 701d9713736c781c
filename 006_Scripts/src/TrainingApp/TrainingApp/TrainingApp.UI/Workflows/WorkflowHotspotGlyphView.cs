/*
 * A hotspot view that shows one sprite through a serialized Image. Positioning, clicks, labels and
 * suspension all come from WorkflowHotspotViewBase, and its Awake hook does no extra setup.
 */
using Zallabex.TrainingApp.Domain.Workflows;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI.Workflows
{
    //==================================================================================================================
    /// <summary>
    /// Represents a <see cref="WorkflowHotspotGlyph"/> present in the UI canvas.
    /// </summary>
    public sealed class WorkflowHotspotGlyphView : WorkflowHotspotViewBase
    {
        #region Inspector Fields

        #region References

        [SerializeField]
        private Image _image;

        #endregion

        #endregion

        #region Internal Methods

        /// <summary>
        /// Replaces the sprite on the Image assigned in the inspector.
        /// </summary>
        internal void SetSprite(Sprite sprite)
        {
            _image.sprite = sprite;
        }

        internal void SetRotation(float rotation)
        {
           
        }

        #endregion

        #region Protected Methods

        protected override void OnAwake()
        {
        }

        #endregion
    }
}

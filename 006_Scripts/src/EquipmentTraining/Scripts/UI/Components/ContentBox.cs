/*
 * Base item view that forwards a thumbnail texture and two sets of immediate translations to three
 * child components. Subclasses get the setters as they are. Each setter only hands its value on to
 * the matching component.
 */
using Zallabex.Common.Localization;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.Components
{
    public abstract class ContentBox : MonoBehaviour, IItemView
    {
        public void SetDescription(IImmediateTranslations description)
        {
            // Replaces the whole translation set on the component instead of changing a single
            // key.
            _description.ResetTranslations(description);
        }

        public void SetThumbnail(Texture thumbnail)
        {
            _thumbnail.ChangeSprite(thumbnail);
        }

        /// <summary>
        /// Changes the contained title.
        /// </summary>
        /// <param name="title">The new title to use.</param>
        public void SetTitle(IImmediateTranslations title)
        {
            _title.ResetTranslations(title);
        }

        /// <summary>
        /// All three fields start null and must be set in the inspector; the setters do not check
        /// for null.
        /// </summary>
        [SerializeField, Required, ChildGameObjectsOnly]
        [Tooltip("Content thumbnail.")]
        private Thumbnail _thumbnail = null;

        [SerializeField, Required, ChildGameObjectsOnly]
        [Tooltip("Localized title label component.")]
        private ImmediateLocalizedText _title = null;

        [SerializeField, Required, ChildGameObjectsOnly]
        [Tooltip("Localized description label component.")]
        private ImmediateLocalizedText _description = null;
    }
}

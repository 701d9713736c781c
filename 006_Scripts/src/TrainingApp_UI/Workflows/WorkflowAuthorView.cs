/*
 * One author tile, which pushes a portrait sprite and localized name and description translations
 * into child UI components chosen in the inspector. WorkflowAuthorsBlockView clones this tile and
 * calls the three setters on each copy.
 */
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain.Workflows;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI.Workflows
{
    //==================================================================================================================
    /// <summary>
    /// Represents a single author tile within a <see cref="WorkflowAuthorsBlockView"/>.
    /// </summary>
    public sealed class WorkflowAuthorView : MonoBehaviour, IWorkflowAuthorView
    {
        #region Inspector Fields



        #region References

        /// <summary>
        /// ChildGameObjectsOnly and Required are Odin inspector constraints: the reference must
        /// point inside this tile's own hierarchy, and an empty field is flagged.
        /// </summary>
        [Tooltip("The image component used to display the author portrait.")]
        [SerializeField]
        [ChildGameObjectsOnly]
        [Required]
        private Image _portrait;

        [Tooltip("The localized text component used to display the author name.")]
        [SerializeField]
        [ChildGameObjectsOnly]
        [Required]
        private ImmediateLocalizedTextBase _name;

        [Tooltip("The localized text component used to display the author description.")]
        [SerializeField]
        [ChildGameObjectsOnly]
        [Required]
        private ImmediateLocalizedTextBase _description;

        #endregion

        #endregion

        #region Public Methods

        /// <summary>
        /// Passes the translations to the localized text component through ResetTranslations; the
        /// tile keeps no copy of them itself.
        /// </summary>
        public void SetDescription(IImmediateTranslations description)
        {
            _description.ResetTranslations(description);
        }

        public void SetName(IImmediateTranslations authorName)
        {
            _name.ResetTranslations(authorName);
        }
        public void SetPortrait(Sprite portrait)
        {
            _portrait.sprite = portrait;
        }

        #endregion
    }
}

/*
 * Builds a list of author tiles at runtime. Every AddAuthor call clones the tile prefab under a
 * layout container and fills the copy with a name, a description and a portrait.
 */
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain.Workflows;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.Workflows
{
    //==================================================================================================================
    /// <summary>
    /// Represents a container view for multiple <see cref="WorkflowAuthorView"/> tiles.
    /// </summary>
    public sealed class WorkflowAuthorsBlockView : MonoBehaviour, IWorkflowAuthorsBlockView
    {
        #region Inspector Fields

        #region References

        [Tooltip("The container that is responsible for the layout of the author tiles.")]
        [SerializeField]
        [ChildGameObjectsOnly]
        [Required]
        private Transform _container;

        /// <summary>
        /// AssetsOnly limits this field to a prefab asset rather than a scene object, so cloning
        /// does not depend on a live tile.
        /// </summary>
        [Tooltip("The template prefab for a single author tile.")]
        [SerializeField]
        [AssetsOnly]
        [Required]
        private WorkflowAuthorView _template;

        #endregion

        #endregion

        #region Public Methods

        /// <summary>
        /// Each call adds one more tile, and nothing here removes old ones, so adding the same
        /// author twice shows it twice. Parenting to the container at clone time lets the container
        /// arrange the new tile.
        /// </summary>
        public void AddAuthor(IImmediateTranslations authorName, IImmediateTranslations description, Sprite portrait)
        {
            var instance = Instantiate(_template, _container);

            instance.SetDescription(description);
            instance.SetName(authorName);
            instance.SetPortrait(portrait);
        }

        #endregion
    }
}

/*
 * A ScriptableObject asset that holds prefab templates for the authors, image and text overview
 * blocks. Each Get method instantiates a new copy of its template under the given container and
 * returns it through its view interface. Every call yields a fresh instance, so such views go away
 * when the container's objects are destroyed.
 */
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.Workflows
{
    /// <summary>
    /// A repository of block views mapped via block factories.
    /// </summary>
    [CreateAssetMenu]
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public sealed class WorkflowOverviewBlockViewRepository //
        : ScriptableObject, IWorkflowOverviewBlockViewRepository
    {
        /// <summary>
        /// Must reference prefab assets rather than scene objects; Instantiate clones these
        /// templates and leaves them unchanged.
        /// </summary>
        [AssetsOnly]
        [Required]
        [SerializeField]
        [Tooltip("The template prefab for the workflow overview authors block view.")]
        WorkflowAuthorsBlockView _authorsTemplate = null!;

        [AssetsOnly]
        [Required]
        [SerializeField]
        [Tooltip("The template prefab for the workflow overview image block view.")]
        WorkflowImageBlockView _imageTemplate = null!;

        [AssetsOnly]
        [Required]
        [SerializeField]
        [Tooltip("The template prefab for the workflow overview text block view.")]
        WorkflowTextBlockView _textTemplate = null!;

        public IWorkflowAuthorsBlockView GetAuthorsView(Transform container)
        {
            return Instantiate(_authorsTemplate, container);
        }

        public IWorkflowImageBlockView GetImageView(Transform container)
        {
            return Instantiate(_imageTemplate, container);
        }

        public IWorkflowTextBlockView GetTextView(Transform container)
        {
            return Instantiate(_textTemplate, container);
        }
    }
}

/*
 * Displays one overview image block by passing the given sprite to a child component that
 * constrains the image's aspect ratio; the overview block repository creates instances of it from
 * a prefab template.
 */
using System.Diagnostics.CodeAnalysis;
using Zallabex.TrainingApp.Domain.Workflows;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.Workflows
{
    /// <summary>
    /// A visual representation of a <see cref="WorkflowImageBlock"/>.
    /// </summary>
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public sealed class WorkflowImageBlockView : MonoBehaviour, IWorkflowImageBlockView
    {
        /// <summary>
        /// Must be set in the inspector to a component on a child object, because SetImage uses it
        /// without a null check.
        /// </summary>
        [ChildGameObjectsOnly]
        [Required]
        [SerializeField]
        [Tooltip("The image component with an aspect ratio constraint used to display the block image.")]
        ImageAspectRatioConstraint _image = null!;
        public void SetImage(Sprite image)
        {
            _image.SetSprite(image);
        }
    }
}

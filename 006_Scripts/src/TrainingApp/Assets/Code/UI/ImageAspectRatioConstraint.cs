/*
 * Shows a sprite in the Image and sets the AspectRatioFitter's ratio to the sprite's width over
 * height. It then asks the ParentLayoutInvalidation component to invalidate parent layouts so they
 * pick up the new size.
 */
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI
{
    [RequireComponent(typeof(AspectRatioFitter))]
    [RequireComponent(typeof(Image))]
    [RequireComponent(typeof(ParentLayoutInvalidation))]
    public sealed class ImageAspectRatioConstraint : MonoBehaviour
    {
        [CanBeNull]
        [ShowInInspector]
        private Sprite Sprite
        {
            get => GetComponent<Image>().sprite;
            set => SetSprite(value);
        }

        public void SetSprite([CanBeNull]
Sprite sprite)
        {
            GetComponent<Image>().sprite = sprite;
            // A 200 by 100 sprite rect gives 2; a null sprite falls back to 1, a square.
            var aspectRatio = sprite != null
                ? sprite.rect.width / sprite.rect.height
                : 1f;
            GetComponent<AspectRatioFitter>().aspectRatio = aspectRatio;
            GetComponent<ParentLayoutInvalidation>().InvalidateParents();
        }
    }
}

/*
 * Gives a text label its alternative style whenever the Selectable on this object or its nearest
 * ancestor is not interactable. Awake applies the style once from the Selectable's interactable
 * flag. Update then polls IsInteractable every frame and restyles only when the result differs
 * from the last value seen.
 */
using Zallabex.ALRAREL.StyleComponents;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.ALRAREL.Components
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(ConditionalTextStyleBase))]
    [RequireComponent(typeof(Text))]
    internal abstract class SelectableTextBase : MonoBehaviour
    {
        private Text                       _label                = null;
        private Selectable                 _selectable           = null;
        private ConditionalTextStyleBase   _style                = null;
        /// <summary>
        /// Starts false, so if the Selectable begins interactable the first Update applies the same
        /// style once more.
        /// </summary>
        private bool                       _wasInteractable      = false;

        private void ApplyStyle(bool interactable)
        {
            // The alternative style stands for the non-interactable look, hence the negation.
            _style.UseAlternativeStyle(!interactable);
        }

        #region UnityMessages

        private void Awake()
        {
            _label = GetComponent<Text>();
            _selectable = GetComponentInParent<Selectable>();
            _style = GetComponent<ConditionalTextStyleBase>();

            ApplyStyle(_selectable.interactable);
        }

        private void Update()
        {
            // IsInteractable also respects parent CanvasGroups, unlike the plain interactable flag
            // read in Awake.
            var interactable = _selectable.IsInteractable();
            if (interactable == _wasInteractable) return;

            _wasInteractable = interactable;
            ApplyStyle(interactable);
        }

        #endregion
    }
}

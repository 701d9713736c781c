/*
 * Base for list items built on a HoverToggle. It wires the toggle when first needed, restyles on
 * hover or toggle changes, raises Selected when the toggle turns on, and shows a caption
 * translated into the current language. The caption refreshes when SetCaption assigns new
 * translations and whenever the translations asset changes language. Subclasses supply the styling
 * and their own Awake and Reset steps.
 */
using System;
using Zallabex.Common.Localization;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.ALRAREL.Components
{
    /// <summary> A selectable item of a list (switch, dropdown): a hover toggle with a translated caption. </summary>
    [RequireComponent(typeof(HoverToggle))]
    public abstract class HoverToggleItemBase : MonoBehaviour, ISelectableItem
    {
        [SerializeField, Tooltip("The translations asset providing the current language of the caption.")]
        private Translations _translations = null;

        [SerializeField, Tooltip("The label showing the caption.")]
        private Text _caption = null;

        private IImmediateTranslations _captionText = NoImmediateTranslations.Instance;
        private HoverToggle _toggle;

        internal event Action Selected;

        [NotNull]
        private HoverToggle Toggle
        {
            get
            {
                // Wires lazily, so Select or AssignGroup work even when they are called before
                // Awake.
                if (_toggle is null) Wire();
                return _toggle;
            }
        }

        public void Select()
        {
            Toggle.isOn = true;
        }

        internal void AssignGroup([NotNull] ToggleGroup group)
        {
            Toggle.group = group;
        }

        internal void SetCaption([NotNull] IImmediateTranslations caption)
        {
            _captionText = caption;
            UpdateCaption();
        }

        protected abstract void OnAwake();

        protected abstract void OnReset();

        protected abstract void UpdateStyle([NotNull] HoverToggle toggle);

        #region UnityMessages

        private void Awake()
        {
            // Skips wiring if the Toggle property already did it; wiring again would register the
            // listeners twice.
            if (_toggle is null) Wire();
            _translations.CurrentLanguageChanged += UpdateCaption;
            OnAwake();
        }

        private void OnDestroy()
        {
            _translations.CurrentLanguageChanged -= UpdateCaption;
        }

        private void Reset()
        {
            OnReset();
        }

        #endregion

        private void TrackHover(bool hover)
        {
            UpdateStyle(_toggle);
        }

        private void TrackToggle(bool isOn)
        {
            UpdateStyle(_toggle);
            // Only turning on counts as a selection. Turning off, as when the group turns this
            // toggle off for another one, only restyles.
            if (isOn) Selected?.Invoke();
        }

        private void Wire()
        {
            _toggle = GetComponent<HoverToggle>();
            _toggle.onValueChanged.AddListener(TrackToggle);
            _toggle.HoverChanged += TrackHover;
        }

        private void UpdateCaption()
        {
            _caption.text = _translations.GetText(_captionText);
        }
    }
}

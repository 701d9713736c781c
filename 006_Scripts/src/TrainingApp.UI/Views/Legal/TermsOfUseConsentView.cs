/*
 * Unity view that shows a legal page's localized title and content and raises Accepted when its
 * accept button is clicked. The injected presenter fills the title and content through SetHeader
 * and SetText. The view disposes the presenter on destroy, which detaches the presenter from
 * session changes. The object also requires a CanvasGroup component.
 */
using System;
using Zallabex.Common.Localization;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zallabex.TrainingApp.UI.Legal
{
    /// <summary>
    /// View displaying the terms of use/data consent agreement.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public sealed class TermsOfUseConsentView : ViewBase, ITermsOfUseConsentView
    {
        /// <summary>
        /// Injected by Zenject. The view disposes it but makes no other calls on it.
        /// </summary>
        [Inject]
        [CanBeNull]
        private TermsOfUseConsentPresenter _presenter = null;

        [SerializeField]
        [Required]
        [Tooltip("Header localization component used to display page title.")]
        [CanBeNull] private ImmediateLocalizedTextBase _title = null;
        [SerializeField]
        [Required]
        [Tooltip("Text box used to display page contents.")]
        [CanBeNull] private ImmediateLocalizedTextBase _content = null;

        [SerializeField]
        [Required]
        [Tooltip("The accept button.")]
        [CanBeNull] private Button _acceptButton = null;

        [SerializeField]
        [Required]
        [Tooltip("The reject button.")]
        [CanBeNull] private Button _rejectButton = null;

        /// <inheritdoc/>
        public event Action Accepted;

        /// <inheritdoc/>
        public void Dispose()
        {
            _presenter.Dispose();
        }

        /// <inheritdoc/>
        public void SetText(IImmediateTranslations text)
        {
            // ResetTranslations is given the new content, so a later page passed in replaces what
            // is shown.
            _content.ResetTranslations(text);
        }

        /// <inheritdoc/>
        public void SetHeader(IImmediateTranslations header)
        {
            _title.ResetTranslations(header);
        }

        /// <inheritdoc/>
        protected override void OnAwake()
        {
            // Only the accept button gets a listener here, and it raises Accepted.
            _acceptButton.onClick.AddListener(HandleAccept);
        }

        /// <inheritdoc/>
        protected override void OnDestroy()
        {
            // Disposing the presenter first ends its session handler and any pending page load
            // before the base class teardown.
            Dispose();
            base.OnDestroy();
        }

        private void HandleAccept()
        {
            Accepted?.Invoke();
        }
    }
}

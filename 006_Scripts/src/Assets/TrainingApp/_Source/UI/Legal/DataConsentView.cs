/*
 * Unity view that shows the consent page title and text through two localized text components, and
 * turns accept and reject button clicks into the Accepted and Rejected events. Zenject injects its
 * presenter, and the presenter is disposed when this GameObject is destroyed. That ends the
 * presenter's session subscription and any pending page load.
 */
#nullable enable
using System;

using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain;

using JetBrains.Annotations;

using Sirenix.OdinInspector;

using UnityEngine;
using UnityEngine.UI;

using Zenject;

namespace Zallabex.TrainingApp.UI.Legal
{
    [RequireComponent(typeof(CanvasGroup))]
    public sealed class DataConsentView : ViewBase, IDataConsentView
    {
        public event Action? Accepted;
        public event Action? Rejected;

        /// <summary>
        /// Set by Zenject injection; the null! initializer only silences nullable warnings until
        /// then.
        /// </summary>
        [Inject] private DataConsentPresenter _presenter = null!;
        
        [Required, SerializeField, Tooltip("Header localization component used to display page title.")]
        private ImmediateLocalizedTextBase _title = null!;

        [Required, SerializeField, Tooltip("Text box used to display page contents.")]
        private ImmediateLocalizedTextBase _content = null!;

        [Required, SerializeField, Tooltip("The accept button.")]
        private Button _acceptButton = null!;

        [Required, SerializeField, Tooltip("The reject button.")]
        private Button _rejectButton = null!;
    

        public void Dispose()
        {
            _presenter.Dispose();
        }

        /// <summary>
        /// The presenter calls this with the Content of the page whose key matches its PageKey.
        /// </summary>
        public void SetText([NotNull] IImmediateTranslations text)
        {
            _content.ResetTranslations(text);
        }

        /// <summary>
        /// The presenter calls this with that same page's Title.
        /// </summary>
        public void SetHeader([NotNull] IImmediateTranslations header)
        {
            _title.ResetTranslations(header);
        }

        protected override void OnAwake()
        {
            _acceptButton.onClick.AddListener(HandleAccept);
            _rejectButton.onClick.AddListener(HandleReject);
        }

        protected override void OnDestroy()
        {
            // Disposing first means the presenter stops reacting to session changes once the view
            // is gone.
            Dispose();
            base.OnDestroy();
        }

        private void HandleAccept()
        {
            Accepted?.Invoke();
        }

        private void HandleReject()
        {
            Rejected?.Invoke();
        }
    }
}

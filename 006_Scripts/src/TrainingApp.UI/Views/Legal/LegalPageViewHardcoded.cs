/*
 * Legal page view with a terms-of-use toggle and a data-consent toggle, whose states are loaded
 * from and saved to PlayerPrefs as 0 or 1 under "terms_of_use" and "data_consent". The accept,
 * reject and terms-of-use buttons update the toggles and button interactivity at once. They write
 * PlayerPrefs and raise Accepted, Rejected or AcceptedTermsOfUse only when the current session is
 * authenticated. Either the accept/reject pair or the single terms-of-use button is shown. Tab
 * headers are switched on by comparing their translated label with a given name.
 */
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zallabex.TrainingApp.UI.Legal
{
    /// <summary>
    /// View class implementing the legal page.
    /// </summary>
    public class LegalPageViewHardcoded : ViewBase, ILegalPageViewHardcoded
    {
        /// <summary>
        /// Injected by Zenject and disposed when the view is destroyed.
        /// </summary>
        [Inject]
        [CanBeNull]
        private LegalPagePresenterHardcoded _presenter = null;
        /// <summary>
        /// Checked before any choice is persisted or announced.
        /// </summary>
        [Inject]
        [CanBeNull]
        private ISessionProvider _session = null;

        [SerializeField]
        [CanBeNull, Required]
        private Toggle termsOfUseToggle = null;

        [SerializeField]
        [CanBeNull, Required]
        private Toggle dataConsentToggle = null;

        [SerializeField]
        [Required]
        [Tooltip("Button to close the legal/data consent window.")]
        [CanBeNull] private Button _closeButton = null;

        [SerializeField]
        [Required]
        [CanBeNull] private Button _acceptButton = null;

        [SerializeField]
        [Required]
        [CanBeNull] private Button _acceptButtonTermsOfUse = null;

        [SerializeField]
        [Required]
        [CanBeNull] private Button _rejectButton = null;

        [SerializeField]
        [CanBeNull, Required] private PageTabHeaderEntry[] _headers = null;

        /// <inheritdoc/>
        public event Action Accepted;

        /// <inheritdoc/>
        public event Action AcceptedTermsOfUse;

        /// <inheritdoc/>
        public event Action<string> HeaderSelected;

        /// <inheritdoc/>
        public event Action Rejected;

        /// <inheritdoc/>
        public void Dispose()
        {
            _presenter.Dispose();
        }


        /// <inheritdoc/>
        public void HideButtons()
        {
            _acceptButton.gameObject.SetActive(false);
            _rejectButton.gameObject.SetActive(false);
            _acceptButtonTermsOfUse.gameObject.SetActive(false);
        }

        /// <inheritdoc/>
        public void SetButtonState(bool accept, bool reject)
        {
            // Both flags are inverted, so passing true disables the button. For example,
            // SetButtonState(true, false) greys out accept and leaves reject usable.
            _acceptButton.interactable = !accept;
            _rejectButton.interactable = !reject;
        }

        /// <inheritdoc/>
        public void ShowButtons()
        {
            _acceptButton.gameObject.SetActive(true);
            _rejectButton.gameObject.SetActive(true);
            _acceptButtonTermsOfUse.gameObject.SetActive(false);
            // With consent already given, accept is disabled and reject enabled. Without consent
            // it is the reverse.
            SetButtonState(dataConsentToggle.isOn, !dataConsentToggle.isOn);
        }
        public void ShowAcceptButton()
        {
            _acceptButtonTermsOfUse.gameObject.SetActive(true);
            _acceptButton.gameObject.SetActive(false);
            _rejectButton.gameObject.SetActive(false);
            // The terms button is usable only while the terms toggle is off.
            SetAcceptButtonState(!termsOfUseToggle.isOn);
        }

        public void SetAcceptButtonState(bool accept)
        {
            // Unlike SetButtonState, true here enables the button, so callers negate the toggle
            // themselves.
            _acceptButtonTermsOfUse.interactable = accept;
        }

        /// <inheritdoc/>
        protected override void OnAwake()
        {
            _closeButton.onClick.AddListener(Hide);
            _acceptButton.onClick.AddListener(HandleAccept);
            _rejectButton.onClick.AddListener(HandleReject);
            _acceptButtonTermsOfUse.onClick.AddListener(HandleAcceptTermsOfUse);
        }

        public void OnEnable()
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so on first use both toggles start
            // off. Convert.ToBoolean treats any non-zero value as true.
            termsOfUseToggle.isOn = Convert.ToBoolean(PlayerPrefs.GetInt("terms_of_use"));
            dataConsentToggle.isOn = Convert.ToBoolean(PlayerPrefs.GetInt("data_consent"));
            Show();
            SetAcceptButtonState(!termsOfUseToggle.isOn);
            // Both button states are refreshed from the toggles just restored.
            SetButtonState(dataConsentToggle.isOn, !dataConsentToggle.isOn);
            

        }
        protected override void OnDestroy()
        {
            Dispose();
            base.OnDestroy();
        }

        public void HandleAccept()
        {
            dataConsentToggle.isOn = true;
            SetButtonState(true, false);

            
            // The toggle and buttons above change even without authentication. In that case
            // nothing is stored and no event is raised, so the toggle can differ from the saved
            // value.
            if (_session.CurrentSession.Authenticated == AuthenticationState.Authenticated)
            {
                PlayerPrefs.SetInt("data_consent", Convert.ToInt32(true));
                Accepted?.Invoke();
            }

        }
        public void HandleAcceptTermsOfUse()
        {
            // Follows the same pattern as HandleAccept: the UI updates unconditionally, and
            // storing and the event depend on authentication.
            termsOfUseToggle.isOn = true;
            SetAcceptButtonState(false);
            Debug.Log(_session.CurrentSession.Authenticated);
            
            if (_session.CurrentSession.Authenticated == AuthenticationState.Authenticated)
            {
                PlayerPrefs.SetInt("terms_of_use", Convert.ToInt32(true));
                AcceptedTermsOfUse?.Invoke();
            }
            
        }
        private void HandleSelected([UsedImplicitly] [NotNull] string key)
        {
            // Forwards the header key to HeaderSelected subscribers unchanged.
            HeaderSelected?.Invoke(key);
        }

        public void HandleReject()
        {
            // Stores 0 and raises Rejected only when the session is authenticated, like
            // HandleAccept.
            dataConsentToggle.isOn = false;
            SetButtonState(false, true);
            if (_session.CurrentSession.Authenticated == AuthenticationState.Authenticated)
            {
                PlayerPrefs.SetInt("data_consent", Convert.ToInt32(false));
                Rejected?.Invoke();
            }
        }

        public void HandlePreferances()
        {
            // Always accepts the terms first, then accepts or rejects data consent according to
            // the toggle's current state, so each branch persists and raises its event only when
            // authenticated.
            HandleAcceptTermsOfUse();
            if (dataConsentToggle.isOn)
            {
                HandleAccept();
            }
            else
            {
                HandleReject();
            }
            
        }

        public void SetHeaderOn(string _headerName)
        {
            foreach (var header in _headers)
            {
                // The match uses translated text, so the result depends on the current language.
                // Every non-matching header is switched off, and headers with the same label all
                // switch on.
                if (header._label.GetTranslatedText() == _headerName)
                {
                    header.IsOn = true;
                }
                else
                {
                    header.IsOn = false;
                }
            }
        }
    }
}

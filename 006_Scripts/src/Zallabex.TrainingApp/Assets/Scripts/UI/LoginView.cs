/*
 * Login form for three modes chosen by ConfigureFields. Regular login asks only for a username and
 * password; every other mode also asks for a repeated password, and ResetPassword additionally
 * asks for a verification code. OnAwake wires the buttons and toggles. Every field edit and every
 * terms-toggle change recomputes whether the login button is enabled, while the buttons only raise
 * events for a presenter to act on. The read-only and forgot-password flags are kept so that a
 * later reconfiguration combines them with the current mode. Both toggles persist their state to
 * PlayerPrefs as 1 or 0.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Zallabex.ALRAREL.Components;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    /// A view for the login.
    /// </summary>
    internal sealed class LoginView : ViewBase, ILoginView
    {
        /// <inheritdoc />
        public event Action ForgotPassword;

        /// <inheritdoc />
        public event Action Login;

        /// <inheritdoc />
        public event Action SampleSitesLaunched;

        /// <summary>
        /// The last mode passed to ConfigureFields; it holds the enum's default value until the
        /// view is configured.
        /// </summary>
        private LoginViewConfiguration _currentConfiguration;
        /// <summary>
        /// Set by EnableForgotPassword; the link also requires regular mode and no read-only state.
        /// </summary>
        private bool _enableForgot;
        private bool _readOnly;

        [SerializeField, Required, ChildGameObjectsOnly]
        private Toggle termsOfUseToggle;

        [SerializeField, Required, ChildGameObjectsOnly]
        private Toggle dataConsentToggle;

        [SerializeField, ChildGameObjectsOnly, Required, Tooltip("The input field for the username.")]
        private TextInputField _usernameField;

        [SerializeField, ChildGameObjectsOnly, Required, Tooltip("The input field used to retrieve the password.")]
        private TextInputField _passwordField;

        [SerializeField, ChildGameObjectsOnly, Required, Tooltip("The input field used to verify the password.")]
        private TextInputField _passwordRepeatField;

        [SerializeField, ChildGameObjectsOnly, Required, Tooltip("The input field used to enter the verification code on a password reset.")]
        private TextInputField _verificationCodeField;

        [SerializeField, ChildGameObjectsOnly, Required, Tooltip("The dialog with a hint about requirements for a new password.")]
        private GameObject _passwordRequirementsHint;

        [SerializeField, ChildGameObjectsOnly, Required, Tooltip("The button used to trigger a password reset.")]
        private Button _forgotPasswordLink;

        [SerializeField, ChildGameObjectsOnly, Required, Tooltip("The button used to trigger the login.")]
        private Button _loginButton;

        [SerializeField, ChildGameObjectsOnly, Required, Tooltip("The button used to open the sample sites.")]
        private Button _sampeleSitesButton;

        /// <inheritdoc />
        public string Username
        {
            // Both get and set lower-case the name, so input typed in mixed case reaches callers
            // in lower case.
            get => _usernameField.Value.ToLower();
            set => _usernameField.Value = value.ToLower();
        }

        /// <inheritdoc />
        public string Password => _passwordField.Value;

        /// <inheritdoc />
        public string VerificationCode => _verificationCodeField.Value;

        /// <inheritdoc />
        public void Clear()
        {
            _passwordField.Value = string.Empty;
            _passwordRepeatField.Value = string.Empty;
            _verificationCodeField.Value = string.Empty;
        }

        /// <inheritdoc />
        public void ConfigureFields(LoginViewConfiguration configuration)
        {
            _currentConfiguration = configuration;
            // Any mode other than RegularLogin locks the username, and so does read-only.
            _usernameField.Locked = _readOnly || _currentConfiguration != LoginViewConfiguration.RegularLogin;
            // The repeat field appears in every non-regular mode and the verification code only in
            // ResetPassword; GetLoginEnabled checks each of them only while it is visible.
            _passwordRepeatField.Visible = _currentConfiguration != LoginViewConfiguration.RegularLogin;
            _verificationCodeField.Visible = _currentConfiguration == LoginViewConfiguration.ResetPassword;
            _passwordRequirementsHint.gameObject.SetActive(_currentConfiguration != LoginViewConfiguration.RegularLogin);
            // Both updates are needed, because field visibility changes the login rules.
            UpdateForgotLinkState();
            UpdateLoginState();
        }

        /// <inheritdoc />
        public void EnableForgotPassword(bool value)
        {
            _enableForgot = value;
            UpdateForgotLinkState();
        }

        /// <inheritdoc />
        public void SetReadOnly(bool value)
        {
            _readOnly = value;
            // Repeats the username rule from ConfigureFields, so the two calls can come in either
            // order.
            _usernameField.Locked = _readOnly || _currentConfiguration != LoginViewConfiguration.RegularLogin;
            _passwordField.Locked = _readOnly;
            _passwordRepeatField.Locked = _readOnly;
            _verificationCodeField.Locked = _readOnly;
            UpdateForgotLinkState();
            UpdateLoginState();
        }

        /// <inheritdoc />
        protected override void OnAwake()
        {
            _forgotPasswordLink.onClick.AddListener(HandleForgotPassword);
            _loginButton.onClick.AddListener(HandleLogin);
            _sampeleSitesButton.onClick.AddListener(HandleSampleSitesClick);
            // The lambdas ignore the new value and pass the toggle itself, whose isOn already
            // holds that value.
            termsOfUseToggle.onValueChanged.AddListener((a) => ToggleTermsOfUseValueChanged(termsOfUseToggle));
            dataConsentToggle.onValueChanged.AddListener((a) => ToggleDataConsentValueChanged(dataConsentToggle));
            _usernameField.ValueChanged += HandleValueChange;
            _passwordField.ValueChanged += HandleValueChange;
            _passwordRepeatField.ValueChanged += HandleValueChange;
            _verificationCodeField.ValueChanged += HandleValueChange;
        }

        private bool GetLoginEnabled()
        {
            // Read-only is checked first, so in that state the toggles are never reset here.
            if (_readOnly)
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(_usernameField.Value) )
            {
                // Side effect: an empty username unchecks both toggles. Each change raises that
                // toggle's onValueChanged, which writes PlayerPrefs, and for terms it calls
                // UpdateLoginState again; that nested call also returns false here and changes
                // nothing further.
                termsOfUseToggle.isOn = false;
                dataConsentToggle.isOn = false;
                return false;
            }

            if (string.IsNullOrWhiteSpace(_passwordField.Value))
            {
                return false;
            }

            // The comparison is exact and case-sensitive: "Abc" and "abc" keep login disabled.
            if (_passwordRepeatField.Visible && !_passwordField.Value.Equals(_passwordRepeatField.Value))
            {
                return false;
            }

            if (_verificationCodeField.Visible && string.IsNullOrWhiteSpace(_verificationCodeField.Value))
            {
                return false;
            }
            
            // Only the terms toggle gates login; data consent is stored but not required.
            if (!termsOfUseToggle.isOn)
            {
                return false;
            }

            // Example: regular mode, username "user", password "pw" and terms checked give true.
            return true;
        }

        private void HandleForgotPassword()
        {
            ForgotPassword?.Invoke();
        }

        private void HandleLogin()
        {
            Login?.Invoke();
        }

        private void HandleSampleSitesClick()
        {
            SampleSitesLaunched?.Invoke();
        }

        private void HandleValueChange(string a)
        {
            UpdateLoginState();
        }

        private void UpdateForgotLinkState()
        {
            // The link is usable only when the presenter has enabled it, the view is not read-only
            // and the mode is regular login.
            _forgotPasswordLink.interactable = _enableForgot && !_readOnly && _currentConfiguration == LoginViewConfiguration.RegularLogin;
        }

        private void UpdateLoginState()
        {
            _loginButton.interactable = GetLoginEnabled();
        }

        private void ToggleTermsOfUseValueChanged(Toggle termsOfUseToggle)
        {
            // Stores 1 when checked and 0 when unchecked.
            PlayerPrefs.SetInt("terms_of_use", Convert.ToInt32(termsOfUseToggle.isOn));
            UpdateLoginState();
        }

        private void ToggleDataConsentValueChanged(Toggle dataConsentToggle)
        {
            // Unlike the terms toggle, this does not refresh the login button.
            PlayerPrefs.SetInt("data_consent", Convert.ToInt32(dataConsentToggle.isOn));
        }
    }
}

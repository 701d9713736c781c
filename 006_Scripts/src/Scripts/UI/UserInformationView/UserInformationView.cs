/*
 * Unity view that shows user e-mail, name and organization in three text labels. The presenter is
 * injected by Zenject and disposed when this object is destroyed. Each setter writes its label and
 * hides the label entirely when the value is null or empty.
 */
using System;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zallabex.TrainingApp.UI
{
    internal sealed class UserInformationView : MonoBehaviour, IDisposable, IUserInformationView
    {
        [Inject]
        private UserInformationPresenter _presenter;
        
        [Required, ChildGameObjectsOnly, Tooltip("The text label component for the user e-mail address."), SerializeField]
        private Text _email;
        [Required, ChildGameObjectsOnly, Tooltip("The text label component for the user name."), SerializeField]
        private Text _name;
        [Required, ChildGameObjectsOnly, Tooltip("The text label component for the user organization."), SerializeField]
        private Text _organization;
        
        public void Dispose() { _presenter.Dispose(); }

        public void SetEMail(string email) { SetText( _email, email ); }

        public void SetUserName(string userName)
        {
            SetText( _name, userName );
        }

        public void SetOrganization(string organization) { SetText( _organization, organization ); }

        private static void SetText([NotNull] Text label, [CanBeNull] string text)
        {
            label.text = text;
            // An empty or null value deactivates the label's GameObject, and a later non-empty
            // value shows it again.
            label.gameObject.SetActive( !string.IsNullOrEmpty( text ) );
        }

        private void Awake()
        {
        }

        private void OnDestroy()
        {
            // Destroying the view disposes the injected presenter.
            Dispose();
        }
    }
}

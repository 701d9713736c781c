/*
 * Two buttons for the user's data consent setting: each one sends its value through ChangeConsent
 * and subscribes to start it, then UpdateButtons disables the button that matches the current
 * value.
 */
using Zallabex.TrainingApp.Domain;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zallabex.TrainingApp.UI
{
    internal class LegalPageDataConsent : MonoBehaviour
    {

        [SerializeField]
        private Button _acceptButton;
        [SerializeField]
        private Button _declineButton;

        private IUserSession _session;
        
        void UpdateButtons()
        {           
            // Each button is interactable unless consent already equals its value; a value that is
            // neither Accepted nor Rejected enables both.
            _acceptButton.interactable = _session.UserInformation.DataConsent != DataConsent.Accepted;
            _declineButton.interactable = _session.UserInformation.DataConsent != DataConsent.Rejected;            
        }
        
        void DeclineConsent()
        {
            _session.UserInformation.ChangeConsent(DataConsent.Rejected).Subscribe();
            UpdateButtons();
        }

        void AcceptConsent()
        {
            _session.UserInformation.ChangeConsent(DataConsent.Accepted).Subscribe();
            UpdateButtons();
        }        
    }
}

/*
 * Contract for a hand controller device that inherits the presence and awareness listeners of the
 * base device. It links to its hand, hand menu and home view, drives the laser pointer and the
 * controller model that is shown, and lists its interactors.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace ALRAREL
{
    /// <summary>
    /// I_ALRAREL_XR_Element already comes through I_ALRAREL_XR_BaseDevice, so naming it again adds
    /// no members.
    /// </summary>
    public interface I_ALRAREL_XR_Controller : I_ALRAREL_XR_BaseDevice, I_ALRAREL_XR_Element
    {
        /// <summary>
        /// Takes the ControllerType nested in ALRAREL_XR_Controller, not the namespace-level
        /// ControllerType enum.
        /// </summary>
        public void SetControllerType(ALRAREL_XR_Controller.ControllerType controllerType);
        public ALRAREL_XR_Hand.Side GetSide();

        public void SetLaserPointerActive(bool active);
        public void ShowControllerModel(bool show);
        public void SetModelType(ALRAREL_XR_Controller.ModelType type);

        public I_ALRAREL_XR_RayInteractorLine GetRayInteractorLine();
        public I_ALRAREL_XR_ControllerModel_Base GetControllerModel();
        public I_ALRAREL_XR_HandMenu GetHandMenu();
        public void SetHandMenu(I_ALRAREL_XR_HandMenu handMenu);
        public I_ALRAREL_XR_HomeView GetHomeView();
        public void SetHomeView(I_ALRAREL_XR_HomeView homeView);

        public I_ALRAREL_XR_Hand GetHand();

        public List<I_ALRAREL_XR_BaseInteractor> GetAllInteractor();

        /// <summary>
        /// Listeners receive the ModelType that is now in use.
        /// </summary>
        public void AddListenerOnControllerModelChanged(UnityAction<ALRAREL_XR_Controller.ModelType> action);
    }
}

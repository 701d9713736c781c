namespace Zallabex.TrainingApp
{
    using Content.Biplanar.Simulation;
    using UnityEngine;

    /// <summary>
    /// The SwitchARVR class toggles which game components should be shown
    /// depending on if the user is currently at AR or VR scene mode.
    /// </summary>
    public class SwitchARVR : MonoBehaviour
    {
        /// <summary>
        /// references <see cref="GameObject"/>(s) to be shown in AR mode but hidden in VR mode.
        /// </summary>
        [SerializeField]
        private GameObject[] showInArMode = {};

        /// <summary>
        /// references <see cref="GameObject"/>(s) to be shown in VR mode but hidden in AR mode.
        /// </summary>
        [SerializeField]
        private GameObject[] showInVrMode = {};

        /// <summary>
        /// references the tutorial whose dialog is switched with the mode.
        /// </summary>
        [SerializeField]
        private GameObject switchTutorialDialog;

        /// <summary>
        /// Step passed to SetDialog when switching to AR; stays null unless assigned in the
        /// inspector.
        /// </summary>
        [SerializeField]
        private BiplanarSimulationTutorial.TutorialStep ARTutorialDialog = null;

        [SerializeField]
        private BiplanarSimulationTutorial.TutorialStep VRTutorialDialog = null;

        private void Awake()
        {
            // Every instance starts in VR mode, whatever the scene last showed.
            SetModeVR();
        }

        /// <summary>
        /// Changes visibility of some <see cref="GameObject"/>(s) to show AR specific
        /// components and hide VR components.
        /// </summary>
        internal void SetModeAR()
        {
            // The dialog is switched only when a tutorial object is assigned. The visibility lists
            // are applied either way.
            if (switchTutorialDialog != null)
            {
                switchTutorialDialog.GetComponent<BiplanarSimulationTutorial>().SetDialog(ARTutorialDialog, 4);
            }

            foreach (GameObject go in showInArMode)
            {
                go.SetActive(true);
            }

            // Hiding runs after showing, so an object listed in both arrays ends up inactive in AR
            // mode.
            foreach (GameObject go in showInVrMode)
            {
                go.SetActive(false);
            }
        }

        /// <summary>
        /// Changes visibilty of some <see cref="GameObject"/>(s) to show VR specific
        /// components and hide AR components.
        /// </summary>
        internal void SetModeVR()
        {
            if (switchTutorialDialog != null)
            {
                switchTutorialDialog.GetComponent<BiplanarSimulationTutorial>().SetDialog(VRTutorialDialog, 4);
            }

            foreach (GameObject go in showInVrMode)
            {
                go.SetActive(true);
            }

            // Hiding runs last here too, so an object listed in both arrays ends up inactive in VR
            // mode.
            foreach (GameObject go in showInArMode)
            {
                go.SetActive(false);
            }
        }
    }
}

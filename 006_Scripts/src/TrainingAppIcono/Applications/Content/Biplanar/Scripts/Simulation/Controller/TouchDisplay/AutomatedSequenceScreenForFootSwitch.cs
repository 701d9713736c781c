/*
 * Passes the hold button's state to the controller's minimum automated-sequence speed, but only
 * when a scene named "Workflows" is loaded at Awake. When it is not loaded, Awake deactivates the
 * first objects tagged FOOTCONTROL and FOOTDISPLAY, and it finds them even if they are already
 * inactive. The scene check runs once, so loading the scene later does not turn the speed control
 * on.
 */
using System.Linq;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices;
using Zallabex.TrainingApp.Simulation.Display;
using Zallabex.TrainingApp.Simulation.Input;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller.TouchDisplay
{
    public sealed class AutomatedSequenceScreenForFootSwitch : MonoBehaviour
    {
        [Header("References")]
        [Required, SerializeField]
        private IconoSystemControllerBase _controller;

        [Header("Settings")]
        private BiplaneSystemPosition _targetSequence;

        public BiplaneSystemPosition TargetSequence => _targetSequence;

        internal const float MaxTouchSpeed = 0.8f;

        [Header("Components")]
        [Required, SerializeField]
        private VirtualButton _holdButton;
        
        private bool isWorkflowLoaded;

        GameObject footSwitchCamera;
        GameObject footSwitchDisplay;
        private void Awake()
        {
            footSwitchCamera = FindEvenIfInactive("FOOTCONTROL");
            footSwitchDisplay = FindEvenIfInactive("FOOTDISPLAY");
            
            // Checked only in Awake; Update relies on this cached flag rather than querying the
            // scene each frame.
            if (IsSceneLoaded("Workflows"))
            {
                isWorkflowLoaded = true;
            }
            else
            {
                isWorkflowLoaded = false;
                if (footSwitchCamera != null)
                    footSwitchCamera.SetActive(false);
                if (footSwitchDisplay != null)
                    footSwitchDisplay.SetActive(false);
            }
        }

       

        private void Update()
        {
            if (isWorkflowLoaded)
            {
                _controller.SetMinimumAutomatedSequenceSpeed(_holdButton.IsPressed ? MaxTouchSpeed : 0);
            }
        }
        bool IsSceneLoaded(string sceneName)
        {
            // GetSceneByName returns an invalid scene when no loaded scene has that name, and
            // isLoaded is then false.
            return SceneManager.GetSceneByName(sceneName).isLoaded;
        }
        
        [CanBeNull]
        private GameObject FindEvenIfInactive(string tagToFind)
        {
            // FindObjectsOfTypeAll also returns inactive objects. The hideFlags filter drops
            // hidden and internal objects, and the result is the first match or null.
            return Resources.FindObjectsOfTypeAll<GameObject>()
                .FirstOrDefault(go => go.hideFlags == HideFlags.None && go.CompareTag(tagToFind));
        }
    }
}

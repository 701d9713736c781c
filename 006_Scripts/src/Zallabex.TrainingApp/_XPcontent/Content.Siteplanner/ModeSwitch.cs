using System;
using UnityEngine;

namespace Zallabex.TrainingApp.AR
{
    /// <summary>
    /// Switches its scene between AR and the simulation (VR): shows the mode's objects and tells its managers.
    /// </summary>
    [RequireComponent(typeof(SwitchARVR))]
    public sealed class ModeSwitch : MonoBehaviour
    {
        public event Action OnEnableAR;

        public event Action OnDisableAR;

        public bool IsInARMode { get; private set; }

        public void ToggleMode(bool arMode)
        {
            IsInARMode = arMode;
            if (arMode)
            {
                GetComponent<SwitchARVR>().SetModeAR();
                OnEnableAR?.Invoke();
            }
            else
            {
                GetComponent<SwitchARVR>().SetModeVR();
                OnDisableAR?.Invoke();
            }
        }
    }
}

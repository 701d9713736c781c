using Zallabex.TrainingApp.Simulation.Input;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Sirenix.OdinInspector;


namespace Zallabex.TrainingApp.UI.Simulation
{
    /// <summary>
    /// Shows a shared hold-state sprite for a group of virtual buttons. Each button's ButtonPressed
    /// event swaps the target image between the pressed and released sprite and records that button
    /// as the current one.
    /// </summary>
    public class VirtualOperationView : MonoBehaviour
    {        
        [FormerlySerializedAs("OperationButtons")]
        [Required] [SerializeField, Tooltip("List of buttons used for operations")]
        private List<VirtualButton> _operationButtons;

#nullable enable
        /// <summary>
        /// Serialized so it is visible in the inspector. It holds the last button that reported
        /// either a press or a release, not only a held one.
        /// </summary>
        [SerializeField]
        private VirtualButton? _currentActiveOperationButton = null;       
#nullable disable
        [FormerlySerializedAs("targetImage")]
        [Required] [SerializeField, Tooltip("Image component used to visualize hold button state.")]
        private Image _targetImage = null;   
             
        [FormerlySerializedAs("pressedImg")]
        [SerializeField, Tooltip("Sprite to be displayed in the target image component when the button is being hold.")]
        private Sprite _pressedSprite = null;
        
        [FormerlySerializedAs("releaseImg")]
        [SerializeField, Tooltip("Sprite to be displayed in the target image component when the button is not being hold.")]
        private Sprite _releasedSprite = null;      

        private void Start()
        {
            foreach (VirtualButton button in _operationButtons)
            {
                // Every listed button feeds the same handler and the same target image.
                button.ButtonPressed += Button_Pressed;
            }
        }

        private void Button_Pressed(VirtualButton button, bool pressed)
        {
            // The last event wins: if button A is still held and button B is released, the image
            // shows the released sprite.
            _targetImage.sprite = pressed ? _pressedSprite : _releasedSprite;
            _currentActiveOperationButton = button;
        }
    }
}

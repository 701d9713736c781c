/*
 * Wraps a Button as a dropdown arrow. A click on the button passes through TrackButton and
 * OnClicked to the Clicked event. The lock methods switch the button's interactable flag, and
 * SetState turns the arrow 180 degrees while Focused and back to zero when Idle.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.ALRAREL.Components
{
    [RequireComponent(typeof(Button))]
    public sealed class DropdownArrow : MonoBehaviour
    {
        internal event Action Clicked;

        internal void Lock()
        {
            SetInteractable(false);
        }

        internal void SetLocked(bool locked)
        {
            SetInteractable(!locked);
        }

        internal void Unlock()
        {
            SetInteractable(true);
        }

        internal void SetState(InputFieldState state)
        {
            switch (state)
            {
                case InputFieldState.Idle:
                    transform.localEulerAngles = Vector3.zero;
                    break;
                case InputFieldState.Focused:
                    transform.localEulerAngles = new Vector3(0, 0, 180);
                    break;
                default:
                    // Only Idle and Focused are handled; any other InputFieldState value throws.
                    throw new ArgumentOutOfRangeException(nameof(state), state, null);
            }
        }

        private void Awake()
        {
            var button = GetComponent<Button>();
            button.onClick.AddListener(TrackButton);
        }

        private void OnClicked()
        {
            Clicked?.Invoke();
        }

        private void SetInteractable(bool interactable)
        {
            // RequireComponent keeps a Button on this object, so this lookup finds one on each
            // call.
            var button = GetComponent<Button>();
            button.interactable = interactable;
        }

        private void TrackButton()
        {
            OnClicked();
        }
    }
}

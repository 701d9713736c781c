/*
 * Shows the popup object while its field is Focused and hides it when Idle by setting the
 * GameObject's active flag; any other state value throws ArgumentOutOfRangeException.
 */
using System;
using UnityEngine;

namespace Zallabex.ALRAREL.Components
{
    public sealed class DropdownPopup : MonoBehaviour
    {
        internal void SetState(InputFieldState state)
        {
            switch (state)
            {
                case InputFieldState.Idle:
                    gameObject.SetActive(false);
                    break;
                case InputFieldState.Focused:
                    gameObject.SetActive(true);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(state), state, null);
            }
        }
    }
}

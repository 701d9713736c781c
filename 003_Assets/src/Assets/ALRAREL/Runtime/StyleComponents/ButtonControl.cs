/*
 * Wraps a Unity Button for callers. Clicks come back out as the Clicked event, interactability
 * goes straight to the Button, and button-type changes are passed on to the sibling ButtonStyle.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.ALRAREL.StyleComponents
{
    [RequireComponent(typeof(Button))]
    [RequireComponent(typeof(ButtonStyle))]
    public sealed class ButtonControl : MonoBehaviour
    {
        public event Action Clicked;

        public void SetButtonType(ButtonType type)
        {
            GetComponent<ButtonStyle>().ChangeButtonType(type);
        }

        public void SetInteractable(bool interactable)
        {
            GetComponent<Button>().interactable = interactable;
        }

        private void Awake()
        {
            // The listener is attached in Awake, so clicks raised before Awake runs are not
            // forwarded.
            GetComponent<Button>().onClick.AddListener(HandleClick);
        }
        
        private void HandleClick()
        {
            // With no subscribers the null-conditional makes a click do nothing.
            Clicked?.Invoke();
        }
    }
}

/*
 * Keeps a Fundamentals theme and an Animator "IsOn" flag in step with a child Toggle. Awake copies
 * the current theme into the toggle and animator. SwitchMode writes a new choice back to both:
 * true picks Dark, false picks Light.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.ALRAREL.Components
{
    public sealed class DarkModeToggle : MonoBehaviour
    {
        private static readonly int IsOn = Animator.StringToHash("IsOn");

        [Required, SerializeField]
        private Fundamentals _fundamentals;

        private Animator _animator;
        private Toggle _toggle;

        public void SwitchMode(bool value)
        {
            _fundamentals.Theme = value ? Theme.Dark : Theme.Light;
            _animator.SetBool(IsOn, value);
        }

        private void Awake()
        {
            _toggle = GetComponentInChildren<Toggle>();
            _animator = GetComponent<Animator>();
            _toggle.isOn = _fundamentals.Theme == Theme.Dark;
            _animator.SetBool(IsOn, _toggle.isOn);
        }
    }
}

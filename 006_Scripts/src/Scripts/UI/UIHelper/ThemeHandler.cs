/*
 * Links a UI toggle to the colour scheme switch of ALRAREL. Start forces the toggle off and
 * applies that state first, then listens for later changes.
 */
using ALRAREL;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI
{
    [RequireComponent ( typeof( global::ALRAREL.ALRAREL ) )]
    public class ThemeHandler : MonoBehaviour
    {
        private global::ALRAREL.ALRAREL   _alrarel;
        [Required]
        [SerializeField]
        private Toggle      _themeToggle;

        private void Awake()
        {
            _alrarel = GetComponent<global::ALRAREL.ALRAREL>();
        }

        private void Start()
        {
            // The assignment happens before the listener is added, so it triggers no callback. The
            // next line applies the starting state explicitly.
            _themeToggle.isOn = false;
            HandleThemeToggle(_themeToggle.isOn);
            _themeToggle.onValueChanged.AddListener(HandleThemeToggle);
        }

        /// <summary>
        /// The scheme call receives the inverse of the toggle, so isDark true passes false.
        /// </summary>
        public void HandleThemeToggle(bool isDark)
        {
            // Je nach Status des Buttons Theme umschalten
            if (_alrarel != null)
            {
                // The call goes to the static _instance. The component cached in Awake only
                // decides whether the call happens.
                global::ALRAREL.ALRAREL._instance.ToggleScheme(!isDark);
            }
        }

        private void OnDestry()
        {
            _themeToggle.onValueChanged.RemoveListener ( HandleThemeToggle );
        }
    }
}

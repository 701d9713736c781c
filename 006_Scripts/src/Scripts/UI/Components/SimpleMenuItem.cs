using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    /// An entry of the user menu that opens and closes its submenu.
    /// </summary>
    public sealed class SimpleMenuItem : MonoBehaviour
    {
        [Required, ChildGameObjectsOnly, SerializeField, Tooltip("The button that opens or closes the submenu.")]
        private Button _button;

        [Required, SerializeField, Tooltip("The submenu of this entry.")]
        private GameObject _subMenu;

        public void HideSubMenu() => _subMenu.SetActive(false);

        private void Awake()
        {
            HideSubMenu();
            _button.onClick.AddListener(() => _subMenu.SetActive(!_subMenu.activeSelf));
        }
    }
}

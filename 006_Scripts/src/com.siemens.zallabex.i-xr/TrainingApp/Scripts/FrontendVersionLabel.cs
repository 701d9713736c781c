/*
 * Once awake, asks the update service for the latest app version and, when it arrives, shows the
 * running build's version and the reported product version in two labels.
 */
using Zenject;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using UniRx;
using SimpleDiskUtils;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    ///     Displays the version of the training app frontend.
    /// </summary>
    public class FrontendVersionLabel : MonoBehaviour
    {
        [Inject]
        private ISoftwareUpdateService _softwareUpdateService;

        [SerializeField, Required]
        private Text appVersionLabel;

        [SerializeField, Required]
        private Text productVersionLabel;

        private void Awake()
        {
            // Both labels are written only inside this callback, so they keep their existing text
            // until the observable emits.
            _softwareUpdateService.GetLatestAppVersion()
            .Subscribe(version =>
            {
                // This comes from the build itself, not from the service's result.
                appVersionLabel.text = Application.version;
                productVersionLabel.text = version.ProductVersion;
            });
        }
    }
}

using Zallabex.TrainingApp.UI.Components;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    /// <summary>
    /// The site simulation's panel holding the AR and VR toggles.
    /// </summary>
    public sealed class SiteplannerXRPanelView : MonoBehaviour
    {
        [SerializeField, Required, ChildGameObjectsOnly]
        private ARToggle _arToggle;

        [SerializeField, Required, ChildGameObjectsOnly]
        private VRToggle _vrToggle;
    }
}

// Stand-in for the XR Interaction Toolkit's XRUIInputModule (UnityEngine.XR.Interaction.Toolkit.UI): holds its settings;
// tracked devices drive no UI here (the host delivers pointer events).
namespace UnityEngine.XR.Interaction.Toolkit.UI
{
    public class XRUIInputModule : MonoBehaviour
    {
        [SerializeField] private float m_TrackedDeviceDragThresholdMultiplier = 2f;

        public float trackedDeviceDragThresholdMultiplier
        {
            get => m_TrackedDeviceDragThresholdMultiplier;
            set => m_TrackedDeviceDragThresholdMultiplier = value;
        }
    }
}

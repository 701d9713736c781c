// Stand-in for Unity.XR.CoreUtils (XR Core Utilities): XROrigin, the rig whose camera the tracked headset moves; moving
// or turning the user moves and turns the origin so that the camera lands where asked.
namespace Unity.XR.CoreUtils
{
    using UnityEngine;

    public class XROrigin : MonoBehaviour
    {
        [SerializeField] private Camera m_Camera;
        [SerializeField] private GameObject m_OriginBaseGameObject;

        // Unset, the camera is the rig's own (first camera below it), else the main camera.
        public Camera Camera
        {
            get => m_Camera ? m_Camera : (m_Camera = GetComponentInChildren<Camera>(true) ?? Camera.main);
            set => m_Camera = value;
        }

        public GameObject Origin { get => m_OriginBaseGameObject ? m_OriginBaseGameObject : gameObject; set => m_OriginBaseGameObject = value; }

        public Vector3 CameraInOriginSpacePos => Origin.transform.InverseTransformPoint(Camera.transform.position);
        public float CameraInOriginSpaceHeight => CameraInOriginSpacePos.y;

        public bool MoveCameraToWorldLocation(Vector3 desiredWorldLocation)
        {
            if (Camera == null) return false;
            Origin.transform.position += desiredWorldLocation - Camera.transform.position;
            return true;
        }

        public bool RotateAroundCameraUsingOriginUp(float angleDegrees)
        {
            if (Camera == null) return false;
            Origin.transform.RotateAround(Camera.transform.position, Origin.transform.up, angleDegrees);
            return true;
        }
    }
}

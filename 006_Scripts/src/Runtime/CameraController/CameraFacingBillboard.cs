/*
 * Each LateUpdate, turns this object to point the way the assigned camera points, taking the
 * camera's up vector as its own so roll matches too; with no camera set, Awake disables the
 * component.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Zallabex.TrainingApp.CameraController {
    public sealed class CameraFacingBillboard: MonoBehaviour {
        [FormerlySerializedAs("m_Camera"),SerializeField]
        private Camera _camera;
        private bool _hasCamera;
        private void Awake() {
            _hasCamera = _camera != null;
            enabled = _hasCamera;
        }
        private void LateUpdate() {
            if (!_hasCamera ){
                return;
            }
            Quaternion cameraRotation = _camera.transform.rotation;
            transform.LookAt(transform.position + cameraRotation * Vector3.forward,
                cameraRotation * Vector3.up );
        }
    }
}

/*
 * Copies this object's world position and rotation onto a target transform every late update, in
 * edit mode as well as play mode, and switches itself off while no target is set.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.Common
{
    [ExecuteInEditMode]
    public sealed class AttachTransform : MonoBehaviour
    {
        [Required]
        [SerializeField]
        [Tooltip("Target transform to be attached to this game object.")]
        private Transform _targetTransform;

        private Transform _transform;

        //------------------------------------------------------------------------

        private void Awake()
        {
            // Cached once so LateUpdate does not go through the transform property each frame.
            _transform = transform;
            CheckTargetTransform();
        }

        //------------------------------------------------------------------------

        private void CheckTargetTransform()
        {
            // A disabled component gets no LateUpdate calls, so a missing target is not
            // dereferenced; OnValidate re-enables it once a target is assigned.
            enabled = _targetTransform != null;
        }

        //------------------------------------------------------------------------

        private void LateUpdate()
        {
            _targetTransform.SetPositionAndRotation(_transform.position, _transform.rotation);
        }

        private void OnValidate()
        {
            CheckTargetTransform();
        }
    }
}

using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Simulation.Axis
{
    /// <summary>
    /// Provides an interface to detect collisions for all specified box colliders.
    /// </summary>
    public sealed class CollisionManager : MonoBehaviour, ICollisionManager
    {
        #region Private Fields

        /// <summary>
        /// Overlap results per collider, rebuilt in every Update. Colliders without an entry never
        /// report a collision.
        /// </summary>
        private readonly Dictionary<BoxCollider, Collider[]> _frameCollisions =
            new Dictionary<BoxCollider, Collider[]>();

        /// <summary>
        /// Stays empty until Initialize is called. Colliders created afterwards are never checked.
        /// </summary>
        private BoxCollider[] _colliders = new BoxCollider[0];

        #endregion

        #region Public Methods

        /// <summary>
        /// Initialize the CollisionManager with all active colliders in the scene.
        /// </summary>
        public void Initialize() => _colliders = FindObjectsOfType<BoxCollider>();

        /// <summary>
        /// Determine whether there is a collision with the specified collider,
        /// excluding all children of the specified transform.
        /// </summary>
        /// <param name="boxCollider">Collider to check for collisions</param>
        /// <param name="excludedObject">Transform whose children should not be considered for collisions</param>
        /// <returns>Whether there is a collision</returns>
        public bool IsColliding(BoxCollider boxCollider, Transform excludedObject)
        {
            // A null exclusion always reports no collision.
            if (excludedObject is null)
            {
                return false;
            }

            if (!_frameCollisions.TryGetValue(boxCollider, out var collisions))
            {
                return false;
            }

            foreach (var collision in collisions)
            {
                // Hits under excludedObject, including the excluded transform itself, are ignored.
                if (!collision.transform.IsChildOf(excludedObject))
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Unity Methods

        private void Update()
        {
            _frameCollisions.Clear();
            foreach (var boxCollider in _colliders)
            {
                CheckCollision(boxCollider);
            }
        }

        #endregion

        #region Private Methods

        private void CheckCollision([NotNull] BoxCollider boxCollider)
        {
            var objectTransform = boxCollider.transform;
            if (!boxCollider.enabled)
            {
                return;
            }

            objectTransform.hasChanged = false;

            Quaternion colliderOrientation = objectTransform.rotation;
            Vector3 colliderPosition =
                objectTransform.TransformPoint(boxCollider.center);
            Quaternion orientation = colliderOrientation;

            Vector3 scale = objectTransform.lossyScale;
            // Half extents in world space. For example, size 2 on a scale of 3 gives 3.
            Vector3 size = boxCollider.size / 2f;
            size.x *= scale.x;
            size.y *= scale.y;
            size.z *= scale.z;

            var collisions = Physics.OverlapBox(colliderPosition, size, orientation);
            // Disabled colliders get no entry and count as not colliding.
            _frameCollisions.Add(boxCollider, collisions);
        }

        #endregion
    }
}

/*
 * Collision query that reports whether a non-null box collider overlaps anything, optionally
 * ignoring one transform that may be null.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Simulation.Axis
{
    internal interface ICollisionManager
    {
        bool IsColliding([NotNull] BoxCollider box, [CanBeNull] Transform excluded);
    }
}

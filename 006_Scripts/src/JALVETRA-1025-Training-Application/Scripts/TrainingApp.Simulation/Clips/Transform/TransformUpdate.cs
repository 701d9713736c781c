/*
 * Delegate that passes one position and one rotation to the code that applies a transform change.
 */
using UnityEngine;

namespace Zallabex.TrainingApp.Simulation
{
    internal delegate void TransformUpdate(Vector3 position, Quaternion rotation);
}

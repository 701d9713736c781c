/*
 * Contract for placing a canvas relative to a camera by field of view and distance. Switches
 * choose whether position, rotation and scale are updated.
 */
using UnityEngine;

namespace ALRAREL
{
    public interface I_ALRAREL_XR_CanvasScaler : I_ALRAREL_XR_Element
    {
        /// <summary>
        /// Takes all three inputs at once, while the setters below change them one at a time.
        /// </summary>
        public void UpdateTransform(Camera camera, float fieldOfView, float distance);
        public void SetDistance(float distance);
        public void SetFieldOfView(float fieldOfView);
        public void SetCamera(Camera camera);
        public void SetUpdateBehaviour(bool updatePosition, bool updateRotation, bool updateScale);
    }
}
